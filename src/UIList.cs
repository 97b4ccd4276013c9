/*
 * Scrolls a list vertically by touch on Android or by mouse on Windows, moving this GameObject's
 * transform while tracking the list's top and bottom edges in pixels. Update runs a state machine.
 * While the list is dragged, each frame's pointer offset is applied and its speed is stored in a
 * ring buffer. On release, the buffer's average becomes a fling velocity that coasts down, brakes
 * hard once an edge leaves the screen, then eases back with a half sine. Start and show both call
 * init, which does its work only once.
 */
using UnityEngine;

public class UIList : MonoBehaviour
{
	enum ListState
	{
		InScreen,
		Hand,
		OutScreen_SlowVelocity,
		OutScreen_Return,
		CanNotMove,
	}
	
	/// <summary>
	/// The fling averages the last 8 drag frames. Unfilled slots stay zero and dilute it, e.g. 3
	/// frames at 900 px/s give 900*3/8 = 337.5.
	/// </summary>
	const int velocityQueueCount = 8;
	
	
	public Camera listCamera;
	public GUITexture topItem;
	public GUITexture bottomItem;
	
	float topScreen;//in screen viewport position
	/// <summary>
	/// bottomScreen is never assigned, so it stays 0, the bottom pixel row.
	/// </summary>
	float bottomScreen;
	
	/// <summary>
	/// moveAll shifts both edges together, so their difference stays the list height.
	/// </summary>
	float topList;//in Global viewport position
	float bottomList;
	
	float realDeltaTime;
	float lastRealTime;
	
	float slowAccelerationInScreen = 1500;
	
	float limitSpeed = 2000;
	
	float slowTimeOutScreen = 0.1f;
	float returnTimeOutScreen = 0.2f;
	
	ListState state;
	
	Vector2 lastPos;
	Vector2 offset;
	
	float velocityY;
	int velocitySign;
	
	float startVelocityOutScreen;
	
	float returnLength;
	float returnTimeFlag;
	float preReturnPos;
	
	float[] velocityQueue = new float[velocityQueueCount];
	int velocityQueueIndex;
	float preAllOfVelocities;
	
	bool isInit;
	
	void init ()
	{
		if (isInit) {
			return;
		}
		
		
		topScreen = listCamera.pixelHeight;//this mean in shader, uv is 1
		
		bottomList = bottomScreen;
		// The list height is the viewport distance between the end items times the pixel height,
		// plus the top item's inset. For example, a 1.5 distance on a 480 px camera plus a 60 px
		// item gives 780.
		topList = (topItem.transform.position.y - bottomItem.transform.position.y) * listCamera.pixelHeight + topItem.pixelInset.height;
		
		// A list that fits on screen stays put, because Update returns at once in this state.
		if (topList <= listCamera.pixelHeight) {
			setState(ListState.CanNotMove);
		}
		
		forceToTop();
		
		for (int i = 0; i < velocityQueue.Length; ++i) {
			velocityQueue[i] = 0;
		}
		
		velocityQueueIndex = 0;
		
		isInit = true;
	}
	
	void Start ()
	{
		init();
	}
	
	public void show ()
	{
		init();
		
		
		gameObject.SetActiveRecursively(true);
		
		velocityY = 0;
		forceToTop();
		
		if (state != ListState.CanNotMove) {
			setState(ListState.InScreen);
		}
	}
	
	
	public void hide ()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	void Update ()
	{
		if (state == ListState.CanNotMove) {
			return;
		}
		
		realDeltaTime = Time.deltaTime;
		
		// Any touch or mouse press grabs the list. setState ignores the repeat on later frames.
		if (Input.touchCount > 0 || Input.GetMouseButtonDown(0)) {
			setState(ListState.Hand);
		}
		
		switch (state) {
			case ListState.Hand:
				if (Application.platform == RuntimePlatform.Android) {
					if (Input.GetTouch(0).phase == TouchPhase.Began) {
						lastPos = Input.GetTouch(0).position;
						
						offset = Vector2.zero;
					} else if (Input.GetTouch(0).phase == TouchPhase.Moved
							|| Input.GetTouch(0).phase == TouchPhase.Stationary
					) {
						offset  = Input.GetTouch(0).position - lastPos;
						lastPos = Input.GetTouch(0).position;
						
						moveAll(offset.y);
						
						// Stores this frame's speed in px/s and wraps the index over the 8 slots.
						velocityQueue[velocityQueueIndex] = offset.y / realDeltaTime;
						velocityQueueIndex = (velocityQueueIndex + 1) % velocityQueueCount;
					} else if (Input.GetTouch(0).phase == TouchPhase.Ended
							|| Input.GetTouch(0).phase == TouchPhase.Canceled
					) {
						float all = 0;
						for (int i = 0; i < velocityQueue.Length; ++i) {
							all += velocityQueue[i];
						}
						
						// Divides by the full count rather than by the number of samples written.
						velocityY = all / velocityQueueCount;
						
						for (int i = 0; i < velocityQueue.Length; ++i) {
							velocityQueue[i] = 0;
						}
						
						velocityQueueIndex = 0;
						
						velocityY = Mathf.Clamp(velocityY, -limitSpeed, limitSpeed);
						
						// The sign fixes the fling direction. The damping methods stop once the
						// velocity crosses zero against it.
						if (velocityY >= 0) {
							velocitySign = 1;
						} else {
							velocitySign = -1;
						}
						
						// A release past an edge skips coasting and goes straight to the return
						// animation.
						setState(getHandNextState());
					}
				} else if (Application.platform == RuntimePlatform.WindowsPlayer
						|| Application.platform == RuntimePlatform.WindowsEditor
				) {
					if (Input.GetMouseButtonDown(0)) {
						lastPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
						
						offset = Vector2.zero;
					} else if (Input.GetMouseButton(0)) {
						offset  = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - lastPos;
						lastPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
						
						moveAll(offset.y);
						
						velocityQueue[velocityQueueIndex] = offset.y / realDeltaTime;
						velocityQueueIndex = (velocityQueueIndex + 1) % velocityQueueCount;
					} else if (Input.GetMouseButtonUp(0)) {
						float all = 0;
						for (int i = 0; i < velocityQueue.Length; ++i) {
							all += velocityQueue[i];
						}
						
						velocityY = all / velocityQueueCount;
						
						for (int i = 0; i < velocityQueue.Length; ++i) {
							velocityQueue[i] = 0;
						}
						
						velocityQueueIndex = 0;
						
						velocityY = Mathf.Clamp(velocityY, -limitSpeed, limitSpeed);
						
						if (velocityY >= 0) {
							velocitySign = 1;
						} else {
							velocitySign = -1;
						}
						
						setState(getHandNextState());
					}
				}
				
				break;
			case ListState.InScreen:
				dampMoveInScreen();
				
				//check outer screen
				if (topList < topScreen || bottomList > bottomScreen) {
					setState(ListState.OutScreen_SlowVelocity);
				}
				
				break;
			case ListState.OutScreen_SlowVelocity:
				bool velocityToZero = slowVeloctiyOutScreen();
				
				if (velocityToZero) {
					//all velocity are zero, it's outer, now return.
					setState(ListState.OutScreen_Return);
				}
				
				break;
			case ListState.OutScreen_Return:
				
				bool inScreen = updateReturn();
				
				if (inScreen) {
					velocityY = 0;
					
					setState(ListState.InScreen);
				}
				
				break;
		}
	}
	
	void moveAll (float deltaY)
	{
		// The transform moves in viewport units, so 48 px on a 480 px camera moves it by 0.1.
		transform.position += new Vector3(0, deltaY / listCamera.pixelHeight, 0);
		
		topList += deltaY;
		bottomList += deltaY;
	}
	
	void dampMoveInScreen ()
	{
		// Decelerates at 1500 px/s². The sign test zeroes the velocity instead of letting it
		// reverse.
		if (Mathf.Abs(velocityY) > 0.01f && velocityY * velocitySign > 0) {
			velocityY -= realDeltaTime * (slowAccelerationInScreen * velocitySign);
			
		} else {
			velocityY = 0;
		}
		
		moveAll(velocityY * realDeltaTime);
	}
	
	void forceToTop ()
	{
		float deltaY = topScreen - topList;
		moveAll(deltaY);
	}
	
	void forceToBottom ()
	{
		float deltaY = bottomScreen - bottomList;
		moveAll(deltaY);
	}
	
	bool slowVeloctiyOutScreen ()
	{
		bool allZero;
		
		if (Mathf.Abs(velocityY) > 0.01f && velocityY * velocitySign > 0) {
			// Removing startVelocityOutScreen/0.1 each second stops the velocity captured on entry
			// in about 0.1 s. For example, 1200 px/s loses 12000 px/s per second.
			velocityY -= realDeltaTime * startVelocityOutScreen * (1f/slowTimeOutScreen);
			
			allZero = false;
		} else {
			velocityY = 0;
			
			allZero = true;
		}
		
		moveAll(velocityY * realDeltaTime);
		
		return allZero;
	}
	
	bool updateReturn ()
	{
		returnTimeFlag += realDeltaTime;
		
		if (returnTimeFlag < returnTimeOutScreen) {
			// sinTime runs from -π/2 to π/2 over 0.2 s, so pos eases from 0 to returnLength. Only
			// the change since the last frame is applied.
			float sinTime = returnTimeFlag * Mathf.PI / returnTimeOutScreen - Mathf.PI * 0.5f;
			float pos = returnLength * 0.5f * (Mathf.Sin(sinTime) + 1);
			float deltaY = pos - preReturnPos;
			preReturnPos = pos;
			
			moveAll(deltaY);
			
			return false;
		} else {
			// The last frame snaps exactly onto the edge, absorbing what the eased steps left
			// over.
			if (topList < topScreen) {
				forceToTop();
			} else if (bottomList > bottomScreen) {
				forceToBottom();
			}
			
			return true;
		}
	}
	
	void setState (ListState newState)
	{
		// Re-entering the current state does nothing, so entry values are not reset mid-phase.
		if (state == newState)
		{
			return;
		}
		
		state = newState;
		
        onStateEnter(newState);
	}
	
	void onStateEnter (ListState newState)
	{
		switch (newState) {
			case ListState.InScreen:
				break;
			case ListState.Hand:
				break;
			case ListState.OutScreen_SlowVelocity:
				startVelocityOutScreen = velocityY;
				break;
			case ListState.OutScreen_Return:
				
				// The distance is positive when the list must move up to the top and negative when
				// it must move down to the bottom. If neither edge is out, the previous value is
				// kept.
				if (topList < topScreen) {
					returnLength = topScreen - topList;
				} else if (bottomList > bottomScreen) {
					returnLength = bottomScreen - bottomList;
				}
				
				returnTimeFlag = 0;
				preReturnPos = 0;
				break;
		}
	}
	
	ListState getHandNextState ()
	{
		// A top edge below the screen top or a bottom edge above the screen bottom means the list
		// is out of range.
		if (topList < topScreen || bottomList > bottomScreen) {
			return ListState.OutScreen_Return;
		}
		
		return ListState.InScreen;
	}
}
