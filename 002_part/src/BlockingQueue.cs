/*
 * Wraps a Queue in one lock so that several threads can share it. Dequeue waits while the queue is
 * empty until an Enqueue pulses the monitor.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;

// The blocking queue wraps a generic queue to prevent threads 
// from competing for acesss to entries in the queue. 
class BlockingQueue<T> : IQueue<T> {
    private Queue<T> _queue = new Queue<T>();

    public BlockingQueue() {
	}
	
	public void Enqueue(T data) 
	{
        lock (_queue) 
		{
            _queue.Enqueue(data);
            Monitor.Pulse(_queue);
        }
    }

    public T Dequeue() 
	{
        lock (_queue) 
		{
            while (_queue.Count == 0) Monitor.Wait(_queue);
            return _queue.Dequeue();
        }
    }
	
	/// <summary>
	/// The count is read under the lock, so it can change as soon as the call returns.
	/// </summary>
	public int count()
	{
		lock (_queue) 
		{
			return _queue.Count;
		}	
	}
}
