using UnityEngine;
using Blocksters.Terrain;

public class FacePlayer : MonoBehaviour {
    
    Transform camera;

    Transform tr;
    
    
    // Use this for initialization
    void Start () {
        camera = Camera.main.transform;

        tr = this.transform;
    }
    
    // Update is called once per frame
    void Update () {
        
        tr.LookAt(camera);
        
    }
}
