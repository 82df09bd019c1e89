using UnityEngine;

public class MainObjControl : MonoBehaviour {
	
	public BallCtr ballCtr;
	public GifCtr gifCtr;
	public Grid grid;
	public Drag drag;
	public CameraControl camCtr;
	public BoomCtr boomCtr;
	static	MainObjControl main;

	void Awake()
	{
		// Instance returns the last instance to wake, and null before any has.
		main = this;
		Application.targetFrameRate = 60;
	}
	
	public static MainObjControl Instance
	{
		get { return main; }
	}
		
}
