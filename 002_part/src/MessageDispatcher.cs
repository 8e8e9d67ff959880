/*
 * Passes messages from any thread to named scene objects on the main thread. MessageQueue guards
 * its queue and key index with one lock, so send can run off the main thread. Update drains it
 * each frame within a time budget.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class MessageDispatcher : MonoBehaviour
{
    /// <summary>
    /// About 16.7 ms of dispatching per frame at most.
    /// </summary>
    private const double maxLatency = 1.0 / 60;

    public MessageQueue queue = new MessageQueue();

    void Start()
    {

    }

    private void Update()
    {
        var start = Time.realtimeSinceStartup;
        // do-while ensures at least one message is handled per frame even if the budget is already
        // spent; the loop ends early once the queue is empty.
        do
        {
            if (!queue.dispatch())
            {
                return;
            }

        } while (Time.realtimeSinceStartup - start < maxLatency);
    }

    public void Send(string go, string method, object key, object data)
    {
        queue.send(go, method, key, data);
    }
}

public class MessageQueue
{
    private class Message
    {
        public string gameObject;
        public string method;
        public object key;
        public object data;
    }

    private object lockThis = new object();
    private Queue<Message> messages = new Queue<Message>();
    private Dictionary<object, Message> indexedMessages = new Dictionary<object, Message>();

    /// <summary>
    /// A non-null key already pending overwrites that pending message in place, so it keeps its
    /// queue position and only the latest data is sent; null keys always add a new entry.
    /// </summary>
    public void send(string go, string method, object key, object data)
    {
        lock (lockThis)
        {
            Message m = null;
            if (key != null)
            {
                indexedMessages.TryGetValue(key, out m);
            }
            if (m == null)
            {
                m = new Message() { gameObject = go, method = method, key = key, data = data };
                messages.Enqueue(m);
                if (key != null)
                {
                    indexedMessages.Add(key, m);
                }
            }
            else
            {
                m.gameObject = go;
                m.method = method;
                m.key = key;
                m.data = data;
            }
        }
    }

    public bool dispatch()
    {
        Message m = null;
        lock (lockThis)
        {
            if (messages.Count == 0)
            {
                return false;
            }
            m = messages.Dequeue();
            if (m.key != null)
            {
                // Removing the key before delivery lets a later send with the same key queue a
                // fresh message.
                indexedMessages.Remove(m.key);
            }
        }
        // Lookup and SendMessage happen outside the lock; if no object has that name, the message
        // is dropped but still counts as dispatched.
        var go = GameObject.Find(m.gameObject);
        if (go != null)
        {
            go.SendMessage(m.method, m.data);
        }
        return true;
    }
}
