using UnityEngine;

/// <summary>
/// Drags the level list vertically, only while the main menu sits on the levels screen (0).
/// </summary>
public class LevelSelectionScrollingScript : MonoBehaviour {

	
	public float dragSpeed = 3f;
	Vector3 dragOrigin;
	 
	void Update() {
		if (MainMenuControlScript.currScreen == 0) {
            if (Input.GetMouseButtonDown(0)) {
                // Drag start is recorded on press; later frames place the list relative to this
                // starting position, not to the previous frame.
                begin = transform.position;
				dragOrigin = Input.mousePosition;
				return;
			}
			 
			if (!Input.GetMouseButton(0)) return;

            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // X is forced to 0 so the list never drifts sideways; Y is the start height plus the
            // pointer's world Y travel since the press.
            Vector3 pos = new Vector3(0f, begin.y + mousePos.y - Camera.main.ScreenToWorldPoint(dragOrigin).y, begin.z);

            transform.position = pos;
		}
	}

    private bool slowing;
    private Vector3 begin;
}
