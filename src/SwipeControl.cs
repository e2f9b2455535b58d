/*
 * Turns mouse drags and touches that start inside mouseRect into a continuous smoothValue and an
 * integer page index, currentValue, in the range 0..maxValue. While a drag is held, smoothValue
 * follows the pointer. On release, the flick is projected from the last five values and rounded to
 * choose the page, wrapping past either end. A short mouse tap on the left or right half steps by
 * one instead. When nothing is touched, smoothValue eases toward currentValue. Start waits 0.2 s
 * before calling Setup, so fields set before then are picked up.
 */
using System.Collections;
using UnityEngine;

public class SwipeControl : MonoBehaviour
{
	public bool skipAutoSetup;

	public float partWidth;

	public int startValue;

	public int currentValue;

	public int maxValue;

	public bool controlEnabled = true;

	public bool allowInput = true;

	public bool clickEdgeToSwitch = true;

	public Rect mouseRect;

	public Rect leftEdgeRectForClickSwitch;

	public Rect rightEdgeRectForClickSwitch;

	private float partFactor = 1f;

	private bool touched;

	private int mouseStartArea;

	public Matrix4x4 matrix = Matrix4x4.identity;

	private int[] fingerStartArea = new int[5];

	public float smoothValue;

	private float smoothStartPos;

	private float lastSmoothValue;

	private float realtimeStamp;

	private float smoothDragOffset = 0.2f;

	private float xVelocity;

	private float[] prevSmoothValue = new float[5];

	private Vector2 mStartPos;

	private Vector3 pos;

	private Vector2 tPos;

	public bool debug;

	public bool clickedLeft;

	public bool clickedRight;

	public float maxSpeed = 20f;

	private IEnumerator Start()
	{
		if (clickEdgeToSwitch && !allowInput)
		{
			Debug.LogWarning("You have enabled clickEdgeToSwitch, but it will not work because allowInput is disabled!", this);
		}
		yield return new WaitForSeconds(0.2f);
		if (!skipAutoSetup)
		{
			Setup();
		}
	}

	public void Setup()
	{
		// Sets how many steps one pixel moves. A partWidth of 200 gives 0.01, so a 100 px drag
		// moves one page.
		partFactor = 1f / (partWidth * 0.5f);
		smoothValue = currentValue;
		currentValue = startValue;
		if (mouseRect != new Rect(0f, 0f, 0f, 0f))
		{
			SetMouseRect(mouseRect);
		}
		// Edge rects are split from mouseRect only when no left edge rect was set.
		if (leftEdgeRectForClickSwitch == new Rect(0f, 0f, 0f, 0f))
		{
			CalculateEdgeRectsFromMouseRect();
		}
		// A zero matrix is replaced with identity, since its inverse is used to map screen points.
		if (matrix == Matrix4x4.zero)
		{
			matrix = Matrix4x4.identity.inverse;
		}
	}

	public void SetMouseRect(Rect myRect)
	{
		mouseRect = myRect;
	}

	public void CalculateEdgeRectsFromMouseRect()
	{
		CalculateEdgeRectsFromMouseRect(mouseRect);
	}

	public void CalculateEdgeRectsFromMouseRect(Rect myRect)
	{
		leftEdgeRectForClickSwitch.x = myRect.x;
		leftEdgeRectForClickSwitch.y = myRect.y;
		leftEdgeRectForClickSwitch.width = myRect.width * 0.5f;
		leftEdgeRectForClickSwitch.height = myRect.height;
		rightEdgeRectForClickSwitch.x = myRect.x + myRect.width * 0.5f;
		rightEdgeRectForClickSwitch.y = myRect.y;
		rightEdgeRectForClickSwitch.width = myRect.width * 0.5f;
		rightEdgeRectForClickSwitch.height = myRect.height;
	}

	public void SetEdgeRects(Rect leftRect, Rect rightRect)
	{
		leftEdgeRectForClickSwitch = leftRect;
		rightEdgeRectForClickSwitch = rightRect;
	}

	private float GetAvgValue(float[] arr)
	{
		float sum = 0f;
		for (int i = 0; i < arr.Length; i++)
		{
			sum += arr[i];
		}
		return sum / arr.Length;
	}

	private void FillArrayWithValue(float[] arr, float val)
	{
		for (int i = 0; i < arr.Length; i++)
		{
			arr[i] = val;
		}
	}

	private void Update()
	{
		if (!controlEnabled)
		{
			return;
		}
		touched = false;
		if (allowInput)
		{
			if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
			{
				// Flips y so the origin is top-left, matching the GUI-style rects. The inverse
				// matrix then maps the point into rect space.
				pos = new Vector3(Input.mousePosition[0], Screen.height - Input.mousePosition[1], 0f);
				tPos = matrix.inverse.MultiplyPoint3x4(pos);
				if (Input.GetMouseButtonDown(0) && mouseRect.Contains(tPos))
				{
					// The press must begin inside mouseRect. After that the drag is followed until
					// release, even outside it.
					mouseStartArea = 1;
				}
				if (mouseStartArea == 1)
				{
					touched = true;
					if (Input.GetMouseButtonDown(0))
					{
						mStartPos = tPos;
						// Chosen so the next line leaves smoothValue unchanged at the press point.
						// With smoothValue 2, x 300 and factor 0.01, the start is 5, and dragging
						// to x 400 gives 1.
						smoothStartPos = smoothValue + tPos.x * partFactor;
						FillArrayWithValue(prevSmoothValue, smoothValue);
					}
					// clickedLeft and clickedRight are set from outside and cleared each frame, so
					// each moves smoothValue by one per frame.
					if (clickedRight || clickedLeft)
					{
						if (clickedLeft)
						{
							smoothValue -= 1f;
						}
						if (clickedRight)
						{
							smoothValue += 1f;
						}
					}
					else
					{
						smoothValue = smoothStartPos - tPos.x * partFactor;
					}
					if (Input.GetMouseButtonUp(0))
					{
						// A release within 5 px of the press counts as a tap, because the squared
						// distance is under 25.
						if ((tPos - mStartPos).sqrMagnitude < 25f)
						{
							if (clickEdgeToSwitch)
							{
								if (leftEdgeRectForClickSwitch.Contains(tPos))
								{
									currentValue--;
									if (currentValue < 0)
									{
										currentValue = 0;
									}
								}
								else if (rightEdgeRectForClickSwitch.Contains(tPos))
								{
									currentValue++;
									if (currentValue > maxValue)
									{
										currentValue = maxValue;
									}
								}
							}
						}
						else if (currentValue - (smoothValue + (smoothValue - GetAvgValue(prevSmoothValue))) > smoothDragOffset || currentValue - (smoothValue + (smoothValue - GetAvgValue(prevSmoothValue))) < -smoothDragOffset)
						{
							currentValue = (int)Mathf.Round(smoothValue + (smoothValue - GetAvgValue(prevSmoothValue)));
							// Seeds SmoothDamp with the flick speed so easing continues the swipe.
							xVelocity = smoothValue - GetAvgValue(prevSmoothValue);
							if (currentValue > maxValue)
								currentValue = 0;
							else if (currentValue < 0)
								currentValue = maxValue;
						}
						mouseStartArea = 0;
					}
					// Shifts the history so index 0 holds the newest of the last five smoothValue
					// samples.
					for (int i = prevSmoothValue.Length - 1; i > 0; i--)
					{
						prevSmoothValue[i] = prevSmoothValue[i - 1];
					}
					prevSmoothValue[0] = smoothValue;
				}
			}
			Touch[] touches = Input.touches;
			foreach (Touch touch in touches)
			{
				pos = new Vector3(touch.position.x, Screen.height - touch.position.y, 0f);
				tPos = matrix.inverse.MultiplyPoint3x4(pos);
				if (touch.phase == TouchPhase.Began && mouseRect.Contains(tPos))
				{
					// fingerId indexes a five-slot array.
					fingerStartArea[touch.fingerId] = 1;
					print("hit!");
				}
				if (fingerStartArea[touch.fingerId] != 1)
				{
					continue;
				}
				touched = true;
				if (touch.phase == TouchPhase.Began)
				{
					smoothStartPos = smoothValue + tPos.x * partFactor;
					FillArrayWithValue(prevSmoothValue, smoothValue);
				}
				// Touches follow the same drag and flick rules as the mouse, without tap
				// switching.
				smoothValue = smoothStartPos - tPos.x * partFactor;
				if (touch.phase == TouchPhase.Ended && (currentValue - (smoothValue + (smoothValue - GetAvgValue(prevSmoothValue))) > smoothDragOffset || currentValue - (smoothValue + (smoothValue - GetAvgValue(prevSmoothValue))) < -smoothDragOffset))
				{
					currentValue = (int)Mathf.Round(smoothValue + (smoothValue - GetAvgValue(prevSmoothValue)));
					xVelocity = smoothValue - GetAvgValue(prevSmoothValue);
					if (currentValue > maxValue)
					{
						currentValue = 0;
					}
					else if (currentValue < 0)
					{
						currentValue = maxValue;
					}
				}
				for (int k = prevSmoothValue.Length - 1; k > 0; k--)
				{
					prevSmoothValue[k] = prevSmoothValue[k - 1];
				}
				prevSmoothValue[0] = smoothValue;
			}
			// Slots are cleared only after every touch has been handled, so an Ended touch still
			// applies its flick.
			touches = Input.touches;
			foreach (Touch touch in touches)
			{
				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
					fingerStartArea[touch.fingerId] = 0;
				}
			}
			clickedLeft = false;
			clickedRight = false;
		}
		if (!touched)
		{
			// Eases over 0.3 s capped at maxSpeed, using real time, so time scale does not affect
			// it.
			smoothValue = Mathf.SmoothDamp(smoothValue, currentValue, ref xVelocity, 0.3f, maxSpeed, Time.realtimeSinceStartup - realtimeStamp);
		}
		realtimeStamp = Time.realtimeSinceStartup;
	}

	private void OnGUI()
	{
	}
}
