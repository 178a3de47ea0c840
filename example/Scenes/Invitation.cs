// The Invitation scene.
using TMPro;
using UnityEngine;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        static void Invitation()
        {
            MainCamera(Color.black);
            RectTransform canvas = UI("Canvas", null, default, new Vector2(Screen.width, Screen.height));
            InvitationManager manager = Obj("InvitationManager").AddComponent<InvitationManager>();
            TMP_InputField email = UI("Email", canvas).gameObject.AddComponent<TMP_InputField>();
            // The invite code field and its submit button are built as children of this panel, so
            // hiding the panel below hides them too.
            RectTransform panel = UI("InviteCodePanel", canvas);
            TMP_InputField code = UI("InviteCode", panel).gameObject.AddComponent<TMP_InputField>();
            Button("SubmitInviteCode", panel, manager.SubmitInviteCode);
            // The panel is built inactive, so the scene opens on the email field, the CheckEmail
            // button, the status text and the notice panel.
            panel.gameObject.SetActive(false);
            GameObject check = Button("CheckEmail", canvas, manager.CheckEmail).gameObject;
            TextMeshProUGUI status = Text("Status", canvas);
            // A black overlay at 80% opacity. Accept is its child, so it shows and hides with the
            // overlay.
            GameObject notice = Image("NoticePanel", canvas, new Color(0, 0, 0, 0.8f)).gameObject;
            Button("Accept", notice.transform, manager.AcceptButton);
            // The manager's references are set last, once every object they point to exists.
            manager.Set("inviteCodePanel", panel).Set("checkEmailButton", check).Set("emailInput", email)
                .Set("inviteCodeInput", code).Set("status", status).Set("noticePanel", notice);
            SceneMaster();
        }
    }
}
