using UnityEngine;
using UnityEngine.EventSystems;

public class OrbitMap : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	
	
	public float m_orbitX;
	public float m_orbitY;
	
	public float zoomFactor ;
	
	public Transform NavCam;
	
	/// <summary>
	/// Set only while a pointer is down on this object, so drags elsewhere never pan the map.
	/// </summary>
	private bool clicked=false;
	public float distance;

	public Transform t;
	public Transform t1;

	
	void Awake()
	{  m_orbitX=1039.0f;
	   m_orbitY=-1065;
	
		distance=70f;

		SetOrbit();
	}


	float MinX=790, MaxX=1200,
		  MinY=-1500,MaxY=-1245,
		  MinD=  40,	 MaxD=  90;

	 
	public float horizontalSpeed = 20.0f;
	public float verticalSpeed = 20.0f;

	public float distanceSpeed = 50.0f;

		
	void Update()
	{
		

		if (Application.isEditor)
		{
			if (Input.GetMouseButton(0) && clicked)
			{
				m_orbitX -= Input.GetAxis("Mouse X") * horizontalSpeed;
				m_orbitY -= Input.GetAxis("Mouse Y") * verticalSpeed;
			}
			zoomFactor = Input.GetAxis("Mouse ScrollWheel") * 10f;
			distance -= zoomFactor * distanceSpeed;
		}
		else
		{
			if (clicked)
			{
				Touch touch = new Touch();
				bool doTouch = false;
				if (Input.touchCount == 1)
				{
					touch = Input.GetTouch(0);
					if (touch.phase == TouchPhase.Moved)
					{
						doTouch = true;
					}
				}
				else if (Input.touchCount == 2)
				{
					touch = Input.GetTouch(0);
					bool firstMoved = false;
					bool secondMoved = false;
					if (touch.phase == TouchPhase.Moved)
					{
						doTouch = true;
						firstMoved = true;
					}
					Touch touch1 = Input.GetTouch(1);
					if (touch1.phase == TouchPhase.Moved)
					{
						if (!firstMoved)
						{
							// If only the second finger moved, its delta drives the pan instead.
							touch = touch1;
							doTouch = true;
						}
						secondMoved = true;
					}
					// Panning is suppressed when both fingers moved, so a pinch only zooms.
					if (firstMoved && secondMoved)
					{
						doTouch = false;
						

						// Each finger's position one frame earlier, taken from its delta, gives
						// the previous spread to compare with the current one.
						Vector2 previousPos0 = touch.position - touch.deltaPosition;
						Vector2 previousPos1 = touch1.position - touch1.deltaPosition;
					
						float perFrameDist = (previousPos0 - previousPos1).magnitude;
						float curDist = (touch.position - touch1.position).magnitude;

						zoomFactor = perFrameDist - curDist;
						
						// Fingers spreading makes zoomFactor negative, so distance falls and the
						// field of view narrows, zooming in.
						distance += zoomFactor * 0.6f;
						

					}

				}
				if (doTouch)
				{
					m_orbitX -= touch.deltaPosition.x * (horizontalSpeed*0.1f);
					m_orbitY -= touch.deltaPosition.y * (verticalSpeed*0.1f);
				}
			}
		}

	

		SetOrbit();
	}
		 
	void SetOrbit()
	{

		// Distance is clamped first because the pan limits below depend on it.
		distance = Mathf.Clamp(distance, MinD, MaxD);

		//To Move the Map a little more to left as per Zoom, to make understand zoom is to in, out. 
        //It is calculated,as it via, equation of line, as the ratio of current zoom value and its range.
		//Then depending upon this ratio,as we zoom in map gets dragged towards left, to keep center focused on Earth.

		float moveMapMore=(((MaxD -distance)/(MaxD - MinD)) *100);
		// moveMapMore runs from 0 at MaxD to 100 at MinD; at distance 65 it is 50, so the left
		// limit drops from 790 to 790-350=440.
		m_orbitX = Mathf.Clamp(m_orbitX, MinX - (moveMapMore*7), MaxX);
		// map extreme dragging limit adaptive with zoom on Y
		m_orbitY = Mathf.Clamp(m_orbitY, MinY - (moveMapMore * 2), MaxY + (moveMapMore*8));


		NavCam.localPosition = new Vector3(m_orbitX , m_orbitY, NavCam.localPosition.z);
		
		// Distance is applied as the field of view in degrees, so MinD and MaxD bound it to
		// 40..90.
		NavCam.Find("MenuNavCam").GetComponent<Camera>().fieldOfView = (distance);
	}



	public void OnPointerDown(PointerEventData eventData)
	{
		clicked = true;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		clicked = false;
	}
}
