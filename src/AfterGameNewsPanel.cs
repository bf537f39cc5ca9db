/*
 * Builds a news panel under the dialog background when it wakes, marks it as opened by the user,
 * and reveals the OK button once the countdown from waitThisLongBeforeActivatingOkButton passes
 * zero. If the panel reports a failed load, the GameManager object is told and the panel is
 * destroyed.
 */
using UnityEngine;

public class AfterGameNewsPanel : MonoBehaviour
{

    public GameObject myOkButton;
    public GameObject myDialogBG;
    public GameObject newsPanelPrefab;
    public GameObject newsPanelObj;
    public float waitThisLongBeforeActivatingOkButton;
    public float timer;
    public tk2dTextMesh myMessageText;
    private NewsPanel2 news2;

    void Awake()
    {
        newsPanelObj = (GameObject)Instantiate(newsPanelPrefab);
        newsPanelObj.transform.parent = myDialogBG.transform;
        newsPanelObj.transform.localPosition = new Vector3(0, 0, -0.02f);

        news2 = newsPanelObj.GetComponent<NewsPanel2>();
        news2.wasTriggeredByUser = true;

        timer = waitThisLongBeforeActivatingOkButton;
    }

    void Update()
    {
        timer -= Time.deltaTime;
        if (timer < 0)
        {
            myOkButton.SetActive(true);
        }

        if (news2 && news2.failedToLoad) // Hide immediately
        {
            GameObject gameMgrObj = GameObject.Find("GameManager");
            GameManager gameMgr = gameMgrObj.GetComponent<GameManager>();
            gameMgr.NewsFailedToLoad();

            // Clearing news2 stops the failure branch from running again on later frames.
            news2 = null;
            DestroyObject(newsPanelObj);
        }
    }
}
