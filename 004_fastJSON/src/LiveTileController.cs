/*
 * Renders the showroom cars through two cameras into PNG images and passes them to a flip live
 * tile update. The coroutine refreshes each ShowRoomCar model among the children, waits two
 * end-of-frame points, then captures the medium and wide images. TakeScreenshot reads each
 * camera's target texture, which SetupCameras creates from the width and height fields. A static
 * instance set in Awake gives the coroutine access to the cameras.
 */
using System.Collections;
using UnityEngine;

public class LiveTileController : MonoBehaviour {

    /// <summary>
    /// Set in Awake; the coroutine reads the cameras through this handle.
    /// </summary>
    private static LiveTileController ins;



	public Camera wideCamera;
	public Camera mediumCamera;

	public int mediumTileWidth = 336;
	public int wideTileWidth = 691;
	public int tileHeight = 336;

	private void Awake() {
        ins = this;
	}

    void Start() {
		gameObject.SetActive(false);
	}

	private void LateUpdate() {
	}



    private IEnumerator UpdateTileCoRoutine() {
        
        var cars = transform.GetComponentsInChildren<ShowRoomCar>();
        foreach (var car in cars) {
            car.UpdateModel();
        }

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        byte[] mediumPNG = TakeScreenshot(ins.mediumCamera);
        byte[] widePNG = TakeScreenshot(ins.wideCamera);
        string message = "Collected " + CarDefinitionMaster.GetCollectedCarsCount() + "/" + CarDefinitionMaster.GetCollectibleCarsCount() + " cars";
        
        WP8SolvaRaPlugin.LiveTiles.UpdateFlipTile(string.Empty, "Assets/Tiles/tile159x159.png", "Assets/Tiles/tile336x336_front.png", "Assets/Tiles/tile691x336_front.png", 0, mediumPNG, widePNG, string.Empty, string.Empty, string.Empty);
 		
        gameObject.SetActive(false);
        Debug.Log("Updated live tile.");
    }

    private void SetupCameras()
    {
        wideCamera.targetTexture = new RenderTexture(wideTileWidth, tileHeight, 24);
        // Matches the aspect to the texture size, for example 691/336 ≈ 2.06 for the wide camera
        // and 336/336 = 1 for the medium one, so the image is not stretched.
        wideCamera.aspect = (float)wideTileWidth / (float)tileHeight;

        mediumCamera.targetTexture = new RenderTexture(mediumTileWidth, tileHeight, 24);
        mediumCamera.aspect = (float)mediumTileWidth / (float)tileHeight;

    }
    public static void UpdateTile() {
    }

	private static byte[] TakeScreenshot(Camera camera) {
		RenderTexture tex = camera.targetTexture;
		Texture2D texx = new Texture2D(tex.width, tex.height, TextureFormat.RGB24, false);
		// ReadPixels copies from RenderTexture.active, so the camera's texture is made active
		// first and cleared afterwards.
		RenderTexture.active = tex;
		camera.Render();
		texx.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);
		RenderTexture.active = null;
		byte[] png = texx.EncodeToPNG();
		Destroy(texx);
		return png;
	}

	private byte[] TakeImage(Camera aCamera) {
		int width = 691;
		int height = 336;
		// The size is fixed at the wide tile's 691×336, and this method creates its own render
		// texture instead of using one from SetupCameras.
		var renderTexture = new RenderTexture(width, height, 24);
		aCamera.targetTexture = renderTexture;
		var texture = new Texture2D(width, height, TextureFormat.RGB24, false);
		aCamera.Render();
		RenderTexture.active = renderTexture;
		texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		// The texture is detached from the camera before it is destroyed.
		aCamera.targetTexture = null;
		RenderTexture.active = null;
        Destroy(renderTexture);
		byte[] png = texture.EncodeToPNG();
		Destroy(texture);
		return png;
	}

    

}
