/*
 * Rotates and stretches an NGUI sprite so it reaches from its own position to one moving spot of a
 * SpotTexture. Each frame the spot's world position is projected to the screen and back into the
 * NGUI camera's space. Start caches the spot by index, so the SpotTexture's Awake must already
 * have built its list.
 */
using UnityEngine;

public class ConeTargetter : MonoBehaviour
{
	public SpotTexture spotTex;
	SpotTexture.Spot spot;
	
	public Camera worldCamera, nguiCamera;
	public int index;
	
	UISprite sprite;
	Transform myTransform;
	
	Vector2 spotTexOffset;
	
	Vector2 zeroAngle = new Vector2(1, 0);
	
	
	void Start()
	{
		spot = spotTex.spots[index];
		
		sprite = GetComponent<UISprite>();
		
		myTransform = transform;
		
		
		spotTexOffset = spotTex.transform.position;
	}
	
	void Update()
	{
		Vector2 posWorld = spot.spotPosition+spotTexOffset;
		
		Vector2 posNGUI = nguiCamera.ScreenToWorldPoint(worldCamera.WorldToScreenPoint(posWorld));
		
		Vector2 myPosition = myTransform.position;
		
		float angle = Vector2.Angle(zeroAngle, posNGUI-myPosition);
		
		Vector3 cross = Vector3.Cross(zeroAngle, posNGUI-myPosition);
		// Vector2.Angle is unsigned (0 to 180), so a positive cross z turns it into a full 0 to
		// 360 angle.
		if (cross.z > 0)
		{
			angle = 360 - angle;
		}
		
		myTransform.localRotation = Quaternion.identity;
		myTransform.Rotate(0, 0, 90-angle);	
		
		float dist = (Vector2.Distance(posNGUI, myPosition));
		sprite.height = (int)((dist*768)/2f)-10;
	}
}
