/*
 * Runs jobs from other threads on Unity's main thread, one chunk job at a time. Each chunk id has
 * at most one pending job. Submitting again for the same id replaces the job but keeps its place
 * in the queue. submit adds new entries at the back and submitHi adds them at the front. Update
 * takes jobs from the front under the same lock and runs them outside it.
 */
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

using Blocksters.MathLib;

public class FGWorker : MonoBehaviour {

    private Thread mainThread;

    public delegate void Job();

    private struct JobEntry
    {
        public Vector3i chunkId;
        public Job job;
    }

    private LinkedList<JobEntry> jobs = new LinkedList<JobEntry>();
    /// <summary>
    /// Points at the queued node of each chunk id, so a newer job can overwrite it in place.
    /// </summary>
    private Dictionary<Vector3i, LinkedListNode<JobEntry>> chunkJobs
        = new Dictionary<Vector3i, LinkedListNode<JobEntry>>(new Vector3iEqualityComparer());

    void Update()
    {
		float start = Time.realtimeSinceStartup;
		do
		{ 
		    // Stops as soon as the queue is empty.
		    Job job = dequeue();
            if (job == null)
                break;
			job.Invoke();
		}while((Time.realtimeSinceStartup - start) < 0.02f); // 20 mS
    }
	
	object lockObj = new object();
	
	private Job dequeue()
	{
		lock (lockObj) 
		{
            LinkedListNode<JobEntry> item = jobs.First;
            if (item == null)
                return null;
        
            jobs.Remove(item);
            // Removing the id here lets the next submit for this chunk queue a fresh entry.
            chunkJobs.Remove(item.Value.chunkId);
            return item.Value.job;
        }
	}

	public void submit(Vector3i chunkId, Job job)
	{
		// Until Start runs, mainThread is null, so every call made before then is queued.
		if(Thread.CurrentThread == mainThread)
		{
			// Great for unit testing
			job();
			return;
		}
		    lock (lockObj) 
			{
                LinkedListNode<JobEntry> item;
               
                if (chunkJobs.TryGetValue(chunkId, out item))
                {
                    // A replaced job keeps its old position; a submit does not move a
                    // high-priority entry back.
                    item.Value = new JobEntry() { chunkId=chunkId, job=job };
                }
                else
                {
                    JobEntry e = new JobEntry();
                    e.chunkId=chunkId; e.job=job;
                    LinkedListNode<JobEntry> newItem = new LinkedListNode<JobEntry>(e);
                    jobs.AddLast(newItem);
                    chunkJobs[chunkId] = newItem;
                }
            }
	}

    public void submitHi(Vector3i chunkId, Job job)
    {
        if (Thread.CurrentThread == mainThread)
        {
            // Great for unit testing
            job();
            return;
        }
        lock (lockObj)
        {
            LinkedListNode<JobEntry> item;

            if (chunkJobs.TryGetValue(chunkId, out item))
            {
                item.Value = new JobEntry() { chunkId = chunkId, job = job };
            }
            else
            {
                JobEntry e = new JobEntry();
                e.chunkId = chunkId; e.job = job;
                LinkedListNode<JobEntry> newItem = new LinkedListNode<JobEntry>(e);
                // Only new entries go to the front; an id already queued keeps its position.
                jobs.AddFirst(newItem);
                chunkJobs[chunkId] = newItem;
            }
        }
    }

	void Start()
	{
		mainThread = Thread.CurrentThread;
	}
}
