using UnityEngine;

public class CameraEdge : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(1.0f, 0.0f, 0.0f, 0.5f);
        // Bottom-left corner of the screen in world space. If the corner is at x -3, the width is
        // 6.
        var point = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
        // This gives the view width only when the camera sits at x 0.
        var width =  Mathf.Abs(point.x) * 2;
        Gizmos.DrawWireCube(Camera.main.transform.position, new Vector3(width, Camera.main.orthographicSize * 2, 1));
    }
}
