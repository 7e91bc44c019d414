using UnityEngine;
using UnityEngine.SceneManagement;

public class SendBirdMessageMgr : MonoBehaviour
{
    public GameObject sendbird_message_ObjManager;
    void Start()
    {
#if UNITY_ANDROID

        sendbird_message_ObjManager = new GameObject("Message");
        sendbird_message_ObjManager.AddComponent<Message>();
        sendbird_message_ObjManager.GetComponent<Message>().messageConnect("유저명");

        DontDestroyOnLoad(sendbird_message_ObjManager);
#endif
    }
}
