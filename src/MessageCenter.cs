/*
 * Static, string-keyed message bus. Each message type maps to one multicast delegate.
 * AddMsgListener adds a handler to that delegate, RemoveMsgListener takes it out, and
 * DispatchMessage calls every handler for the type synchronously with one MessageEntity. Types
 * with no entry or no handlers are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageCenter : MonoBehaviour
{

    /// <summary>
    /// Static, so listeners are shared by every MessageCenter and stay until removed or
    /// ClearMsgListener empties the table.
    /// </summary>
    private static Dictionary<string, DelMessageDelivery> _dicMessage = new Dictionary<string, DelMessageDelivery>();


    public delegate void DelMessageDelivery(MessageEntity msgEntity);

    public static void AddMsgListener(string messageType, DelMessageDelivery handler)
    {
        if (!_dicMessage.ContainsKey(messageType))
        {
            _dicMessage.Add(messageType, null);
        }

        // Adding the same handler twice makes it run twice per dispatch.
        _dicMessage[messageType] += handler;
    }

    public static void RemoveMsgListener(string messageType, DelMessageDelivery handler)
    {

        if (_dicMessage.ContainsKey(messageType))
        {
            // Removing the last handler leaves the key with a null delegate, which DispatchMessage
            // checks before calling.
            _dicMessage[messageType] -= handler;
        }
    }

    public static void ClearMsgListener()
    {
        if (_dicMessage != null)
        {
            _dicMessage.Clear();
        }

    }

    public static void DispatchMessage(string messageType, MessageEntity msgEntity)
    {
        if (string.IsNullOrEmpty(messageType))
        {
            return;
        }

        DelMessageDelivery del;
        if (_dicMessage.TryGetValue(messageType, out del))
        {
            if (del != null)
            {
                del(msgEntity);
            }
        }

    }
}


public class MessageEntity
{
    public string Key;

    public object[] Value;

    /// <summary>
    /// Value stays null when no extra arguments are passed, so handlers must check it before
    /// reading.
    /// </summary>
    public MessageEntity(string key = null, params object[] obj)
    {
        this.Key = key;
        if (obj.Length > 0)
        {
            this.Value = obj;
        }
    }
}
