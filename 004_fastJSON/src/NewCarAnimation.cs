/*
 * Runs the car reveal scene. After the spotlight phase it shows a fading big flash and the car
 * name, then fires random camera flashes with clicks and a white-out overlay. The loop in Start
 * never ends by itself. CarUnlockManager watches isDone, which the OK button (or Escape) and the
 * park button set, and then destroys this object. toClub tells that caller whether to go on to the
 * collector club. SetVehicle fills in the sprites and labels for the car being shown.
 */
using UnityEngine;
using System.Collections;

public class NewCarAnimation : MonoBehaviour
{
	public GameObject cloth;
	public UISprite bigFlash;
	public UISprite smallFlashWhiteOut;
	
	[HideInInspector]
	public bool isDone = false;

	[HideInInspector]
	public bool toClub = false;
	
	public UILabel labelCarName;
	public UILabel labelReason;
	public SpotTexture spots;
	
	public UISprite[] flashes;
	
	public float flashDecayOveTime = 10f;
	public float smallFlashAlphaAddition = 0.2f;
	public float smallFlashAlphaDecaySpeed = 1f;
	
	public float bigFlashFadeDelay;
	
	public float spotsSegmentLength;
	
	public UISprite vehicle, shadow, goDais;
	
	void Awake()
	{
		isDone = false;
	}
	
	IEnumerator Start()
	{
		SolvaRaAudioManager.StopBackgroundMusic();
		SolvaRaAudioManager.PlayShowroomBackground(false);
		
		bigFlash.gameObject.SetActive(false);
		// The spotlights run their first colours for spotsSegmentLength seconds before SecondPhase
		// swaps them.
		yield return new WaitForSeconds(spotsSegmentLength);
		bigFlash.gameObject.SetActive(true);
		spots.SecondPhase();
		
		cloth.gameObject.SetActive(false);
		
		float newFlashIn = 0;
		UISprite previousFlash = null;
		float slowOverTime = 0;
		
		SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.floodLight);
		
		StartCoroutine(ShowCarName(1));
		
		float bigFlashDelay = bigFlashFadeDelay;
		
		float flashAlpha = 0;
		
		while (true)
		{
			if (bigFlashDelay > 0)
			{
				bigFlashDelay -= Time.deltaTime;
				
				// The fraction 1 - delay/fadeDelay climbs from 0 to 1 as the delay counts down.
				// With a fadeDelay of 2, after 0.5 s the delay is 1.5 and the flash is 25% of the
				// way to clear. With a fade delay of 0 this branch is skipped and the flash is
				// hidden on the first frame.
				bigFlash.color = Color.Lerp(Color.white, Color.clear, 1f-bigFlashDelay/bigFlashFadeDelay);
			}
			else
			{
				bigFlash.gameObject.SetActive(false);
			}
			
			newFlashIn -= Time.deltaTime;
			// slowOverTime grows by 1 every flashDecayOveTime seconds, widening the random gap
			// between flashes. With the default of 10, the gaps range from 0 to 1.2 s after ten
			// seconds.
			slowOverTime += Time.deltaTime/flashDecayOveTime;
			if (newFlashIn <= 0)
			{
				newFlashIn = Random.Range(0, 0.2f + slowOverTime);
				
				// The previous flash is hidden and its tweens are rewound and re-enabled, so it
				// replays from the start if picked again.
				if (previousFlash != null)
				{
					previousFlash.gameObject.SetActive(false);
					
					previousFlash.GetComponent<TweenScale>().ResetToBeginning();
					previousFlash.GetComponent<TweenAlpha>().ResetToBeginning();
					
					previousFlash.GetComponent<TweenScale>().enabled = true;
					previousFlash.GetComponent<TweenAlpha>().enabled = true;
				}
				
				previousFlash = flashes[Random.Range(0, flashes.Length)];
				previousFlash.gameObject.SetActive(true);
				
				smallFlashWhiteOut.gameObject.SetActive(true);
				// Each flash adds to the overlay alpha. Decay then lowers it every frame, and the
				// Min keeps the shown value at 1 or below.
				flashAlpha += smallFlashAlphaAddition;
				
				SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.cameraClick, Random.Range(0.8f, 1.1f), Random.Range(0.8f, 1.1f));
			}
			
			if (flashAlpha > 0)
			{
				flashAlpha -= smallFlashAlphaDecaySpeed * Time.deltaTime;
				flashAlpha = Mathf.Min(1, flashAlpha);
				
				smallFlashWhiteOut.alpha = flashAlpha;
			}
			else
			{
				smallFlashWhiteOut.gameObject.SetActive(false);
			}
			yield return null;
		}
	}
	
	IEnumerator ShowCarName(float delay)
	{
		yield return new WaitForSeconds(delay);
		labelCarName.gameObject.SetActive(true);
	}
	
	public void SetVehicle(CarDefinition carDef, string spriteName, string carName, string unlockReason, string powerDescription, float spriteScale)
	{
		vehicle.spriteName = spriteName;
		// MakePixelPerfect resets the vehicle to its sprite's native size, so spriteScale
		// multiplies that size rather than an earlier one.
		vehicle.MakePixelPerfect();
		vehicle.transform.localScale = new Vector3(.6f, .6f, 1);
		vehicle.width = (int)(vehicle.width*spriteScale);
		vehicle.height = (int)(vehicle.height*spriteScale);
		
		shadow.spriteName = spriteName;
		shadow.width = (int)(shadow.width*spriteScale);
		shadow.height = (int)(shadow.height*spriteScale);

        labelReason.text = unlockReason + "\n" + I2.Loc.ScriptLocalization.CarReveal_YouWinANewCar;
		// The label reads "- name -", with the description on a new line after it when one is
		// given.
		labelCarName.text = "- "+carName + (string.IsNullOrEmpty(powerDescription)?" -":" -\n"+powerDescription);
	}
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnButtonOk();
		}
	}
		
	public void OnButtonOk()
	{
		isDone = true;
		SolvaRaAudioManager.StopShowroomBackground();
		toClub = false;
	}
	
	public void OnButtonPark()
	{
		isDone = true;
		SolvaRaAudioManager.StopShowroomBackground();
		// toClub is set only when the showroom is not already visible, so parking from inside the
		// showroom just closes the reveal.
		if (!ShowRoomManager.visible)
		{
			toClub = true;
		}
	}
}
