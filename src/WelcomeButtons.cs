/*
 * Handles clicks on the welcome screen, choosing the action from the Button string set on each
 * instance. Only Play and EnterName do anything. Play shows the load screen, hides Bg and loads
 * "Main" asynchronously while updating a progress bar. EnterName saves the typed name, or "Guest"
 * if none, to Prefs.Player, shows it in the header, closes the dialog and applies quality
 * settings. Start hides the Facebook, ShowList and Achievements objects under this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WelcomeButtons : MonoBehaviour
{

    public string Button;
    public void OnClick()
    {
        // Matching is exact. A value with a different case or spelling falls through and does
        // nothing.
        switch (Button)
        {
            case "Play":
                // GameObject.Find sees only active objects, so "UI" must be active. transform.Find
                // can reach the inactive LoadScreen.
                GameObject.Find("UI").transform.Find("LoadScreen").gameObject.SetActive(true);
                GameObject.Find("Bg").SetActive(false);
                StartCoroutine(loadAsync("Main"));
                break;
            case "LeaderBoard":
                break;
            case "Achievements":
                break;
            case "Facebook":
                break;
            case "EnterName":
                // Reads the Text shown inside the InputField.
                string playerName = GameObject.Find("UI/EnterName/Bg/InputField/Text").GetComponent<Text>().text;
                // Only an empty string becomes "Guest". Whitespace-only input is kept as it is.
                if (playerName == string.Empty)
                    playerName = "Guest";
                Prefs.Player = playerName;
                GameObject.Find("UI/Header/Profile/Name").GetComponent<Text>().text = playerName;
                GameObject.Find("UI").transform.Find("EnterName").gameObject.SetActive(false);
                GameObject.Find("Bg/RenderCam").GetComponent<WelcomeInit>().SetQuality();
                break;
            case "NeverVote":
                break;
            case "Vote":
                break;
        }
    }

    IEnumerator loadAsync(string levelName)
    {
        Debug.Log("点击开始游戏埋点");
        // Calls ShowfullVideo on the shared SDK manager instance before the load starts.
        GarletraSDKManager.instance.ShowfullVideo();
        AsyncOperation async = SceneManager.LoadSceneAsync(levelName);
        while (!async.isDone)
        {
            // Yielding a bool waits one frame between progress updates.
            yield return async.isDone;
            GameObject.Find("UI/LoadScreen/Panel/Slider").GetComponent<Slider>().value = async.progress + 0.15f;
            // Progress 0.5 shows a slider value of 0.65 and 61%. At 0.9 the result is 101, so it
            // is capped at 99.
            int percent = (int)(async.progress * 100) + 11;
            if (percent >= 100) percent = 99;
            GameObject.Find("UI/LoadScreen/Panel/Slider/Fill Area/Fill/Text").GetComponent<Text>().text = "% " + percent;
        }
    }
    public void Start()
    {
        ChangeUI();
    }
    private void ChangeUI()
    {
        // Inactive children are left out because includeInactive defaults to false.
        var allRectTransforms = gameObject.transform.GetComponentsInChildren<RectTransform>();//包含自身
        for (int i = 0; i < allRectTransforms.Length; i++)
        {
            // Objects with a Text are only logged. The name checks below apply to objects without
            // one.
            if (allRectTransforms[i].GetComponent<Text>() != null)
            {

                Debug.Log("打印提示 " + i + " " + allRectTransforms[i].gameObject.name + " " + allRectTransforms[i].GetComponent<Text>().text);
            }
            else
            {
                Debug.Log("打印提示 " + i + " " + allRectTransforms[i].gameObject.name);

                // The name is matched at any depth under this object.
                if (allRectTransforms[i].gameObject.name == "Facebook")
                {
                    allRectTransforms[i].gameObject.SetActive(false);
                }
                if (allRectTransforms[i].gameObject.name == "ShowList")
                {
                    allRectTransforms[i].gameObject.SetActive(false);
                }

                if (allRectTransforms[i].gameObject.name == "Achievements")
                {
                    allRectTransforms[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
