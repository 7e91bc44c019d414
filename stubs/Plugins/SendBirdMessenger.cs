// Stands in for the SendBird chat plug-in (Java class com.google.MessengerSample.SendBirdMessenger) and its server: an in-memory chat.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.google.MessengerSample
{
    public class SendBirdMessenger
    {
        static SendBirdMessenger instance;

        public string connectedUser;
        // Sent messages as (user, content), oldest first.
        public List<KeyValuePair<string, string>> history = new List<KeyValuePair<string, string>>();

        public static SendBirdMessenger getInstance()
        {
            return instance ?? (instance = new SendBirdMessenger());
        }

        public bool initMessageManager(string userId, string appId, string config, string gameObjectName)
        {
            Print("init " + userId + " app " + appId + " (" + config + ")");
            return true;
        }

        public bool messageConnect(string userId)
        {
            connectedUser = userId;
            Print("connected " + userId);
            return true;
        }

        public bool sendMessage(string content)
        {
            if (connectedUser == null)
                return false;
            history.Add(new KeyValuePair<string, string>(connectedUser, content));
            Print(connectedUser + ": " + content);
            return true;
        }

        public bool disconnect()
        {
            bool was = connectedUser != null;
            connectedUser = null;
            Print("disconnected");
            return was;
        }

        // The messages before index (isprev) or from index on.
        public bool loadMessageHistory(bool isprev, int index)
        {
            index = Mathf.Clamp(index, 0, history.Count);
            return Show(isprev ? history.Take(index) : history.Skip(index));
        }

        public bool loadFriendMessageHistory(string name)
        {
            return Show(history.Where(m => m.Key == name));
        }

        public bool update()
        {
            return connectedUser != null;
        }

        public void Receive(string name)
        {
            Print("receive " + name);
        }

        public void toast(string message)
        {
            Print(message);
        }

        bool Show(IEnumerable<KeyValuePair<string, string>> messages)
        {
            bool any = false;
            foreach (var m in messages)
            {
                Print(m.Key + ": " + m.Value);
                any = true;
            }
            return any;
        }

        static void Print(string line)
        {
            Engine.Print("[Chat] " + line);
        }
    }
}
