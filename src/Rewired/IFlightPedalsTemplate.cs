/*
 * Describes a pedal controller template as three axes, each read through the shared template axis
 * interface.
 */
#pragma warning disable 1591
namespace Rewired {
    public interface IFlightPedalsTemplate : IControllerTemplate {
        IControllerTemplateAxis leftPedal { get; }
        IControllerTemplateAxis rightPedal { get; }
        IControllerTemplateAxis slide { get; }
    }
}
