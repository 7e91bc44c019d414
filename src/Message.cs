using UnityEngine;

#if UNITY_ANDROID
public class Message : MonoBehaviour
{
    //    foo.initMessageManager("userId","sendBirdAppId", "sendBirdConfigMode", "GameObject name";
    public Message(string userid, string sendbidappId, string configuration, string GameObjectName)

    {

        AndroidJavaObject jo;

        using (AndroidJavaClass jc = new AndroidJavaClass("com.google.MessengerSample.SendBirdMessenger")) // package name
        {
            jo = jc.CallStatic<AndroidJavaObject>("getInstance");
            jo.Call<bool>("initMessageManager", userid, sendbidappId, configuration, GameObjectName);
        }
    }
    /* Start Channel Upate Method */
    //    foo.update();
    public void update()
    {
        AndroidJavaObject jo;

        using (AndroidJavaClass jc = new AndroidJavaClass("com.google.MessengerSample.SendBirdMessenger")) // package name
        {
            jo = jc.CallStatic<AndroidJavaObject>("getInstance");
            jo.Call<bool>("update");
        }
    }
    /* End Channel Upate Method */
    //    foo.messageConnect("userId");
    public bool messageConnect(string userId)
    {
        AndroidJavaObject jo;

        using (AndroidJavaClass jc = new AndroidJavaClass("com.google.MessengerSample.SendBirdMessenger"))
        {
            jo = jc.CallStatic<AndroidJavaObject>("getInstance");
            return jo.Call<bool>("messageConnect", userId);
        }
    }

    //    foo.sendMessage("test");
    public bool sendMessage(string content)
    {
        AndroidJavaObject jo;

        using (AndroidJavaClass jc = new AndroidJavaClass("com.google.MessengerSample.SendBirdMessenger"))
        {
            jo = jc.CallStatic<AndroidJavaObject>("getInstance");
            return jo.Call<bool>("sendMessage", content);
        }
    }

    //    foo.disconnect();
    public bool disconnect()
    {
        AndroidJavaObject jo;

        using (AndroidJavaClass jc = new AndroidJavaClass("com.google.MessengerSample.SendBirdMessenger"))
        {
            jo = jc.CallStatic<AndroidJavaObject>("getInstance");
            return jo.Call<bool>("disconnect");
        }
    }


    //    foo.loadMessageHistory(false, int index);
    public bool loadMessageHistory(bool isprev, int index)
    {
        AndroidJavaObject jo;

        using (AndroidJavaClass jc = new AndroidJavaClass("com.google.MessengerSample.SendBirdMessenger"))
        {
            jo = jc.CallStatic<AndroidJavaObject>("getInstance");
            return jo.Call<bool>("loadMessageHistory", isprev, index);
        }
    }

    //    foo.loadFriendMessageHistory("test");
    public bool loadFriendMessageHistory(string name)
    {
        AndroidJavaObject jo;

        using (AndroidJavaClass jc = new AndroidJavaClass("com.google.MessengerSample.SendBirdMessenger"))
        {
            jo = jc.CallStatic<AndroidJavaObject>("getInstance");
            return jo.Call<bool>("loadFriendMessageHistory", name);
        }
    }

    // -------------------------------------------------------------------------------------------

    public void Receive(string Name)
    {
        AndroidJavaObject jo;

        using (AndroidJavaClass jc = new AndroidJavaClass("com.google.MessengerSample.SendBirdMessenger"))
        {
            jo = jc.CallStatic<AndroidJavaObject>("getInstance");
            jo.Call("Receive", Name);
        }

        return;

    }
    public void toast(string message)
    {
        AndroidJavaObject jo;

        using (AndroidJavaClass jc = new AndroidJavaClass("com.google.MessengerSample.SendBirdMessenger"))
        {
            jo = jc.CallStatic<AndroidJavaObject>("getInstance");
            jo.Call("toast", message);
        }

    }
}
#endif
