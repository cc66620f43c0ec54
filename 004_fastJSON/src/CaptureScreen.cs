/*
 * Captures the main camera's view into an off-screen texture at a fixed resolution. TakeShot and
 * the static MainCameraTakeShot only raise a flag. The next LateUpdate then renders the main
 * camera once into the render texture, and GetShot copies that texture into a readable Texture2D.
 */
using UnityEngine;

public class CaptureScreen : MonoBehaviour {
	private static CaptureScreen ins;
	
	private bool takeShot = false;
	
	public static int resWidth = 1024; 
	public static int resHeight = 600;
	
	private RenderTexture captureTexture;
	private Texture2D screenShot;

	void Awake(){
		ins = this;
	}
	
	void Start () {
		captureTexture = new RenderTexture(resWidth, resHeight, 24);
		captureTexture.isPowerOfTwo = false;
		
		screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
		
		TakeShot();
	}
	void OnDestroy(){
		Destroy(captureTexture);
		Destroy(screenShot);
	}
	
	public void TakeShot(){
		takeShot = true;
	}
	
	public static void MainCameraTakeShot(){
		ins.takeShot = true;
	}
	
	public static Texture2D GetShot(){
		
		RenderTexture.active = ins.captureTexture;
		ins.screenShot.ReadPixels(new Rect(0,0,resWidth,resHeight), 0, 0);
		
		ins.screenShot.Apply();
		
		// Clears the active render texture so later reads and renders no longer target the capture
		// buffer.
		RenderTexture.active = null;
		
		return ins.screenShot;
	}
	
	void LateUpdate () {
		if(takeShot){
			Camera.main.targetTexture = captureTexture;
			Camera.main.Render();
			Camera.main.targetTexture = null;
			
			Camera.main.ResetAspect();
			takeShot = false;
		}
	}
}
