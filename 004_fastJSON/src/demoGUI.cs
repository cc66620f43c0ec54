/*
 * Draws one spawn button per explosion prefab, the first half of the array in a left column and
 * the rest in a right column, and a click spawns that prefab at (0, 2, 0). With 5 prefabs, integer
 * division puts 2 on the left and 3 on the right.
 */
using UnityEngine;

public class demoGUI : MonoBehaviour
{
	public GameObject[] explosions = null;
	
	void OnGUI()
	{
		for ( int i = 0; i < explosions.Length / 2; ++i )
		{
			GUI.color = new Color(1,0.75f,0.5f);
			if ( GUI.Button( new Rect( 10, 10+i*30, 100, 20 ), explosions[i].name ) )
			{
				Instantiate( explosions[i], new Vector3( 0, 2, 0 ), Quaternion.identity );
			}
		}
		int j = 0;
		for ( int i = explosions.Length / 2; i < explosions.Length; ++i )
		{
			GUI.color = new Color(1,0.75f,0.5f);
			if ( GUI.Button( new Rect( Screen.width - 120, 10+j*30, 100, 20 ), explosions[i].name ) )
			{
				Instantiate( explosions[i], new Vector3( 0, 2, 0 ), Quaternion.identity );
			}
			++j;
		}
	}
}
