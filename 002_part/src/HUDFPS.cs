using Blocksters.Logger;
using UnityEngine;
using System;

//добавляем к игровому объекту компонент типа UILable
[RequireComponent(typeof (UILabel))]
public class HUDFPS : MonoBehaviour
{
    // Update this value by dragging the script into the Inspector
    public float updateInterval = 0.2F;
    
	// Accumulated FPS to be used later for averaging the FPS over time
    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval

    // Reference to TerrainLoader to statistically access world
    public TerrainLoader terrain;
	
    // Label to render on screen
    private UILabel label;

    // Should perform allocated object statistics
    public bool ShowAllocated;

    // Should perform memory dumps
    public bool MemoryDump;

    // Initialize function
    void Start()
    {
        timeleft = updateInterval;
        label = GetComponent<UILabel>();
    }

    // Format memory size sensible
    string formatMemory(uint size)
    {
    	if (size >= 1048576) {
    	    float f = size / (1024f*1024f); 
    		return string.Format("{0:F2} MB", f);
    	}
    	if (size >= 1024) {
    	    float f = size / (1024f); 
    		return string.Format("{0:F2} KB", f);
    	}
    	if (size == 0)
    		return string.Empty;
    	return string.Format("{0} B", size);
    }
	
	// Get heap size using profiler
	string heapSize()
    {
		uint usedHeapSize = Profiler.usedHeapSize;
		return formatMemory(usedHeapSize);
    }
	
	// statistics about allocated objects in the scene
	string allocatedObjects()
    {
		return string.Format("\nAll: {0}\nText: {1}\nAudio: {2}\nMeshes: {3}\nMat: {4}\nGO: {5}\n, comp: {6}\n",	
			FindObjectsOfType (typeof(UnityEngine.Object)).Length,
			FindObjectsOfType (typeof(Texture)).Length,
			FindObjectsOfType (typeof(AudioClip)).Length,
			FindObjectsOfType (typeof(Mesh)).Length,
			FindObjectsOfType (typeof(Material)).Length,
			FindObjectsOfType (typeof(GameObject)).Length,
			FindObjectsOfType (typeof(Component)).Length);
   }

    // Update is called once per frame
    void Update()
    {
        timeleft -= Time.deltaTime;
        accum += Time.timeScale/Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if( timeleft <= 0.0 )
        {
        	// display two fractional digits (f2 format)
            float fps = accum / frames;
            
            Vector3 p = UnityEngine.Camera.mainCamera.transform.position;
        	float t = p.y;
       		p.y = p.z;
       		p.z = t;
       		string position = p.ToString("F0");

            var currentResolution = Screen.currentResolution;
            float screenSize = Mathf.Sqrt((float)(currentResolution.width * currentResolution.width + currentResolution.height * currentResolution.height));

            string gui = string.Format("{0:F2} FPS\n{1} Chunks\n{2}\n{3}", fps, terrain.world.ChunkCount, heapSize(), position);
            
			if (ShowAllocated) {
            	gui += allocatedObjects();
			}

            label.text = gui;
            
			// Set color according to frame rate, RED when below 10, yellow <= 20, else green.
			if (fps < 10)
                label.color = Color.red;
            else if (fps < 20)
                label.color = Color.yellow;
            else
                label.color = Color.green;

            //	We have displayed too old news, start a new inerval measurement
            timeleft = updateInterval;
            accum = 0;
            frames = 0;
        }
    }
}
