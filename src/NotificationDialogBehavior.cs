/*
 * Shows a message for a set number of seconds, then deactivates itself and its children. Show
 * reactivates it, commits the new text and restarts the countdown. With fSecondsToShow reset to 0
 * in Awake, it hides on the first Update unless Show runs first.
 */
using UnityEngine;


public class NotificationDialogBehavior : MonoBehaviour
{
    tk2dTextMesh myText;
    public float fSecondsToShow;


    void Awake()
    {
        fSecondsToShow = 0;

        myText = gameObject.transform.FindChild("Text").gameObject.GetComponent<tk2dTextMesh>();
    }

    void Start()
    {
    }

    void Update()
    {
        fSecondsToShow -= Time.deltaTime;
        if (fSecondsToShow <= 0f)
        {
            gameObject.SetActiveRecursively(false);
        }
    }

    public void Show(string sNewText, float fSeconds)
    {
        gameObject.SetActiveRecursively(true);
        myText.text = sNewText;
        myText.Commit();
        fSecondsToShow = fSeconds;
    }
}
