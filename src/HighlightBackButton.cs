/*
 * Gives the back button initial UI selection on start, so keyboard or controller navigation begins
 * there.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighlightBackButton : MonoBehaviour
{
    [SerializeField]
    private Button backButton;

    void Start()
    {
        backButton.Select();
    }
}
