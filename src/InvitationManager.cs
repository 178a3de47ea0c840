/*
 * Unlocks the game through a two-step invite check against a web service. CheckEmail posts the
 * email and, unless the reply status is "500", swaps the check button for the invite-code panel.
 * SubmitInviteCode posts the email and code; on status "1" it stores the unlock flag and email in
 * PlayerPrefs and opens chapter selection. Both share the Request coroutine and report through the
 * status label.
 */
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class InvitationManager : MonoBehaviour
{
    [SerializeField] RectTransform inviteCodePanel;
    [SerializeField] GameObject checkEmailButton;
    [SerializeField] TMP_InputField emailInput;
    [SerializeField] TMP_InputField inviteCodeInput;
    [SerializeField] TextMeshProUGUI status;
    [SerializeField] GameObject noticePanel;

    static string host = "https://studio.example/PuzzleInvite";
    public static string checkEmail = host + "/checkEmail";
    public static string enterInviteCode = host + "/enterInviteCode";

    public void CheckEmail()
    {
        string email = emailInput.text;

        // Only an exactly empty field is rejected, and whitespace is sent as typed.
        if (email == string.Empty)
        {
            status.text = "Please enter your email id!";
            return;
        }

        // Logged before the request, so it counts attempts whatever the reply.
        FB.LogAppEvent("Entered Email");
        status.text = "Requesting...";
        WWWForm data = new WWWForm();
        data.AddField("email", email);
        UnityWebRequest UWR = UnityWebRequest.Post(checkEmail, data);
        StartCoroutine(Request(UWR, (string result) =>
        {
            status.text = string.Empty;

            Result r = JsonUtility.FromJson<Result>(result);

            if(r.status == "500")
            {
                status.text = r.msg;
            }
            else if (r.status == "1")
            {
                checkEmailButton.SetActive(false);
                inviteCodePanel.gameObject.SetActive(true);
            }
            else
            {
                // Any status other than "500" or "1" still advances to the code panel.
                checkEmailButton.SetActive(false);
                inviteCodePanel.gameObject.SetActive(true);
            }
        }));

    }

    public void SubmitInviteCode()
    {
        string email = emailInput.text;
        string inviteCode = inviteCodeInput.text;

        if (email == string.Empty)
        {
            status.text = "Please enter your email id!";
            return;
        }

        if (inviteCode == string.Empty)
        {
            status.text = "Please enter the invite code!";
            return;
        }

        FB.LogAppEvent("Entered Invite Code");
        status.text = "Requesting...";
        WWWForm data = new WWWForm();
        data.AddField("email", email);
        data.AddField("inviteCode", inviteCode);
        UnityWebRequest UWR = UnityWebRequest.Post(enterInviteCode, data);
        StartCoroutine(Request(UWR, (string result) => 
        {
            status.text = string.Empty;
            Result r = JsonUtility.FromJson<Result>(result);
            if (r.status == "500")
            {
                status.text = r.msg;
            }
            else if (r.status == "1")
            {
                FB.LogAppEvent("Invite Code Accepted");
                // Stores the unlock and the accepted email before the scene change.
                PlayerPrefs.SetInt(K.GameUnlocked, 1);
                PlayerPrefs.SetString(K.InvitedEmail, email);
                SceneMaster.instance.LoadScene("SelectChapter");
            }
            else
            {
                status.text = r.msg;
            }
        }));
    }

    /// <summary>
    /// Hands the response body to onComplete only when there is no transport error. Otherwise it
    /// shows the error with a connection hint and skips the callback. The request is disposed after
    /// the callback returns, so the body text has already been read.
    /// </summary>
    IEnumerator Request(UnityWebRequest www, OnComplete onComplete)
    {
        yield return www.Send();
        if (www.error == null)
        {
            string result = www.downloadHandler.text;
            onComplete(result);
        }
        else
        {
            Debug.Log(www.error);
            status.text = www.error + "\nPlease Check Your Internet Connection";
        }
        www.Dispose();
    }

    void Update()
    {
        // Escape quits from this screen.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public void AcceptButton()
    {
        noticePanel.SetActive(false);
    }
}
