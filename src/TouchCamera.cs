/*
 * Pans the main camera by mouse drag within rectangular bounds, and lets callers jump it to grid
 * presets or to one of three zoom levels. Update moves the camera only while the defence page is
 * focused and no UI lies under the pointer. ChangeCameraZoom swaps in the vertical drag bounds
 * filled in Start, so later drags clamp to that zoom's range.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class TouchCamera : MonoBehaviour
{
	public static TouchCamera single;

	public int[] aryZoonValue = { 20, 30, 40 };

	public float fMinSize = 15f;
	public float fMaxSize = 35f;

	float fDefSize = 25;
	float fDefMaxY = -250;
	float fDefMinY = -590;
	float fDefMinX = -280;
	float fDefMaxX = 150;

	[Header("TopDungeonInfo Camera")]
	public List<int> horizonKey1;
	public List<int> horizonKey2;
	public List<int> horizonX;
	public List<int> verticalY;
	/// <summary>
	/// Per-zoom vertical bounds, indexed by the zoom level passed to ChangeCameraZoom.
	/// </summary>
	List<int> fDefMaxYs = new List<int>();
	List<int> fDefMinYs = new List<int>();
	Vector2?[] oldTouchPositions = new Vector2?[2];
	Vector2 oldTouchVector;
	float oldTouchDistance;
	float fMoveFactor;
	int i_width;


	/// <summary>
	/// Last mouse position of the current drag; Vector3.zero means no drag is in progress.
	/// </summary>
	Vector3 vTouchStartPos = Vector2.zero;

	void Start ()
	{
		single = this;
		i_width = Screen.width;
		fMoveFactor = i_width * 0.7f;
		if (fDefMaxYs == null || fDefMaxYs.Count < 3) {
			fDefMaxYs.Add (-250);
			fDefMaxYs.Add (-390);
			fDefMaxYs.Add (-460);
		}

		if (fDefMinYs == null || fDefMinYs.Count < 3) {
			fDefMinYs.Add (-720);
			fDefMinYs.Add (-650);
			fDefMinYs.Add (-590);
		}
	}
		
	void Update ()
	{
		if (pageDefence.obj == null || !pageDefence.obj.isFocusedMain)
			return ;

		if (pageDefence.obj.actionTreeCanvas.gameObject.activeSelf)
			return ;

		if (pageDefence.obj.rtDungeonInfo.gameObject.activeSelf)
			return ;


		if (EventSystem.current.IsPointerOverGameObject (0))
			return;
		
		if (EventSystem.current.IsPointerOverGameObject (-1))
			return;
		
		
		if (Input.touchCount > 0 &&
		    Input.GetTouch (0).phase == TouchPhase.Began) {
			
			if (EventSystem.current.IsPointerOverGameObject (Input.GetTouch (0).fingerId))
				return;
		} 


		if (Input.GetMouseButtonDown(0))
		{
			vTouchStartPos = Input.mousePosition ;
		}

		if( Input.GetMouseButtonUp(0))
		{
			vTouchStartPos = Vector2.zero;
		}

		// The camera moves against the mouse delta, scaled by field of view over pixel height so
		// that pan speed follows zoom.
		if (Input.GetMouseButton(0) && vTouchStartPos!=Vector3.zero)
		{
			
			var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			var hit = Physics2D.GetRayIntersection(ray, Mathf.Infinity);
			
			if (hit.collider != null)
			{
				if(hit.collider.tag=="UI")
				return;
			}
			
			float fCameraViewAngle = Camera.main.fieldOfView;
			
			// 마우스가 오른쪽이동하면 카메라는 왼쪽으로 가야할듯, 그리고 카메라뷰 에 따른 속도도 보정되야함
			transform.position += transform.TransformDirection((vTouchStartPos - Input.mousePosition) * Camera.main.fieldOfView / Camera.main.pixelHeight * 15);
			
			float x = Mathf.Clamp(transform.position.x, fDefMinX, fDefMaxX);
			float y = Mathf.Clamp(transform.position.y, fDefMinY, fDefMaxY);
			transform.position = new Vector3(x, y, -400f);


			// Moving the start point to the current position makes each frame apply only the new
			// delta.
			vTouchStartPos = Input.mousePosition;
		}

	}
		
	public void ChangeCmera(int nX,int nY,bool haveBottom=false)
	{
		if (horizonKey1 == null || horizonKey1.Count < 4) {
			horizonKey1.Add (52);
			horizonKey1.Add (68);
			horizonKey1.Add (60);
			horizonKey1.Add (64);
		}

		if (horizonKey2 == null || horizonKey2.Count < 4) {
			horizonKey2.Add (7);
			horizonKey2.Add (2);
			horizonKey2.Add (10);
			horizonKey2.Add (10);
		}

		if (horizonX == null || horizonX.Count < 4) {
			horizonX.Add (55);
			horizonX.Add (15);
			horizonX.Add (-25);
			horizonX.Add (-60);
		}

		if (verticalY == null || verticalY.Count < 3) {
			verticalY.Add (-430);
			verticalY.Add (-410);
			verticalY.Add (-460);
		}


		if (nX == -1 || nY == -1)
		{
			Camera.main.fieldOfView = 29;
			transform.position = new Vector3 (0, -480, -400);
			return;
		}
	
		float x = 0f;
		float y = 0f;
		float z = -400f;

		// The lists are indexed from 3, so with the default lists nY must lie in 3..6 and nX in
		// 3..5. For example, a 1920x1080 landscape screen gives a ratio of 0.5625, and nY 3 yields
		// 0.5625*52+7 = 36.25.
		float fRatio=(float)Screen.height/(float)Screen.width;

		Camera.main.fieldOfView = fRatio * horizonKey1[nY-3] + horizonKey2[nY - 3];


		x = horizonX[nY - 3];
		y = verticalY[nX - 3];
	
		// Only nX 4 with a bottom row drops the camera 100 units lower.
		if (haveBottom)
		if(nX==4)
		y-=100;

		transform.position = new Vector3 (x, y, z);
	}

	public void ChangeCameraZoom(int nVal)
	{
		// Out-of-range levels are clamped, so -1 becomes 0 and 5 becomes 2.
		if (nVal < 0)nVal = 0;
		else if(nVal >= aryZoonValue.Length)nVal=aryZoonValue.Length-1;

		Camera.main.fieldOfView = aryZoonValue[nVal];

		fDefMinY = fDefMinYs [nVal];
		fDefMaxY = fDefMaxYs [nVal];
		// The position is re-clamped at once, so a zoom change never leaves the camera outside the
		// new bounds.
		float x = Mathf.Clamp(transform.position.x, fDefMinX, fDefMaxX);
		float y = Mathf.Clamp(transform.position.y, fDefMinY, fDefMaxY);
		transform.position = new Vector3(x, y, -400f);
	}
}
