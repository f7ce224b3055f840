/*
 * Snaps the object to screen edges or centre lines and can stretch it to fill the camera view, all
 * once in Awake. Each position flag converts a screen coordinate to world space and keeps only one
 * axis. Flags run in a fixed order, so a later flag on the same axis wins: center beats right and
 * left, and middle beats bottom and top. Scaling runs last.
 */
using UnityEngine;

public class setPosition : MonoBehaviour {
	
	public Camera camera;
	
	//default
	public bool left = false;
	public bool right = false;
	public bool top = false;
	public bool bottom = false;
	
	public bool center = false; 
	public bool middle = false;
	
	public bool sizeFillScreen = false;
	public bool sizeFillHorizontal = false;
	public bool sizeFillVertical = false;
	
	private Vector3 _pos = Vector3.zero;
	
	void Awake() {
		// Falls back to Camera.main when no camera is assigned, since every helper below reads
		// camera.
		if(camera == null)
		{	
			camera = Camera.main;
		}
		
		if(left)
		{
			setLeft();
		}

		if(right)
		{
			setRight();
		}
		
		if(top)
		{
			setTop();
		}

		if(bottom)
		{
			setBottom();
		}

		if(center) {
			setCenter();
		}

		if(middle) {
			setMiddle();
		}
		
		if(sizeFillScreen || sizeFillHorizontal || sizeFillVertical)
		{
			fillScreen();
		}

	}
	
	// Use this for initialization
	void Start () {
	
	}

	private void setLeft() {
		// Only x of the converted point is kept, and y and z are restored from the transform.
		// Screen x 0 is the left edge, and pixelWidth in setRight is the right edge.
		_pos = camera.ScreenToWorldPoint(new Vector3(0, transform.position.y, transform.position.z));
		_pos.y = transform.position.y;
		_pos.z = transform.position.z;
		
		transform.position = _pos;
	}
	
	private void setRight() {
		_pos = camera.ScreenToWorldPoint(new Vector3(camera.pixelWidth, transform.position.y, transform.position.z));
		_pos.y = transform.position.y;
		_pos.z = transform.position.z;
		
		transform.position = _pos;
	}
	
	private void setTop() {
		_pos = camera.ScreenToWorldPoint(new Vector3(transform.position.x, camera.pixelHeight, transform.position.z));
		_pos.x = transform.position.x;
		_pos.z = transform.position.z;
		
		transform.position = _pos;
	}
	
	private void setBottom() {
		_pos = camera.ScreenToWorldPoint(new Vector3(transform.position.x, 0, transform.position.z));
		_pos.x = transform.position.x;
		_pos.z = transform.position.z;
		
		transform.position = _pos;
	}
	
	private void setCenter() {
		// pixelWidth/2 is integer division, so an odd width such as 1281 gives screen x 640.
		_pos = camera.ScreenToWorldPoint(new Vector3(camera.pixelWidth/2, transform.position.y, transform.position.z));
		_pos.y  = transform.position.y;
		_pos.z = transform.position.z;
		
		transform.position = _pos;
	}
	
	private void setMiddle() {
		_pos = camera.ScreenToWorldPoint(new Vector3(transform.position.x, camera.pixelHeight/2, transform.position.z));
		_pos.x  = transform.position.x;
		_pos.z = transform.position.z;
		
		transform.position = _pos;
	}
	
	
	private void fillScreen() {
		
		float width = 0;
		float height = 0;
		
		//reset scale
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		BoxCollider bc = GetComponent<BoxCollider>();
		BoxCollider2D bc2 = GetComponent<BoxCollider2D>();
		MeshRenderer mr = GetComponent<MeshRenderer>();
		
		// Takes the size from the first component found, in this priority order. Scale is reset to
		// 1 first so that renderer and collider bounds give unscaled size. If none of the four
		// components is found, the scale is left unchanged.
		if(sr != null) {
			transform.localScale = new Vector3(1, 1, 1);
			
			width = sr.sprite.bounds.size.x;
			height = sr.sprite.bounds.size.y;
		} else if(bc != null) {
			transform.localScale = new Vector3(1, 1, 1);
			
			width = bc.bounds.size.x;
			height = bc.bounds.size.y;			
		} else if(bc2 != null) {
			transform.localScale = new Vector3(1, 1, 1);
			
			width = bc2.bounds.size.x;
			height = bc2.bounds.size.y;			
		} else if(mr != null) {
			transform.localScale = new Vector3(1, 1, 1);
			
			width = mr.bounds.size.x;
			height = mr.bounds.size.y;			
		} else {
			return;
		}
		
		// orthographicSize is half the view height in world units. For example, a size of 5 at
		// 1920x1080 gives a height of 10 and a width of 10/1080*1920 ≈ 17.78, so a 2-unit-wide
		// sprite gets an x scale of about 8.89.
		float worldScreenHeight = camera.orthographicSize * 2f;
		float worldScreenWidth = worldScreenHeight / camera.pixelHeight * camera.pixelWidth;

		if(sizeFillScreen) {
			transform.localScale = new Vector3(worldScreenWidth/width, worldScreenHeight/height, transform.localScale.z);
		}
		
		if(sizeFillHorizontal) {
			// Sets only one axis. The other axis keeps its current value, which is 1 after the
			// reset unless sizeFillScreen set it.
			transform.localScale = new Vector3(worldScreenWidth/width, transform.localScale.y, transform.localScale.z);
		}

		if(sizeFillVertical) {
			transform.localScale = new Vector3(transform.localScale.x, worldScreenHeight/height, transform.localScale.z);
		}
	}
	
	
}
