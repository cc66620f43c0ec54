/*
 * Places sensor objects along the current road, parenting them all under a new "Road Sensors"
 * object. Each starting segment gets an inactive sensor at offsetFromStart along it, stored on the
 * segment. Every segment gets an active sensor at its start that carries its depth. In crash
 * challenges, segments that lead nowhere also get a sensor at their exit point.
 */
using UnityEngine;

public class RoadSensorCreator : MonoBehaviour {
	
	protected GameObject RoadSensorContainer;

	public GameObject sensorPrefab;
	public float offsetFromStart = 2;
	
	public void CreateRoadSensors () {
		RoadSensorContainer = new GameObject("Road Sensors");
		
		int currentLevel = GameSetup.currentLevelInt;
		
		//Loop through our starting Road array
		RoadSystem rs = (RoadSystem) FindObjectOfType ( typeof ( RoadSystem ) );
		
		for(int i = 0; i < rs.startingSegments.Count; i++){
			RoadSegment segment = rs.startingSegments[i];
			
			GameObject sensor = Instantiate(sensorPrefab as UnityEngine.GameObject) as GameObject;
			
			// Sensor z is the negated segment zorder, the same value stored in
			// ChangeLayerSensorData below.
			sensor.transform.position = new Vector3(segment.GetXAt(offsetFromStart),segment.GetYAt(offsetFromStart),-segment.zorder);
			
			sensor.transform.parent = RoadSensorContainer.transform;
			// Starting sensors are created inactive and are reached later only through
			// segment.roadSensor.
			sensor.gameObject.SetActive(false);
			sensor.layer = LayerMask.NameToLayer("RoadSensors");
			
			segment.roadSensor = sensor;
		}
		
		for(int i = 0; i < rs.segments.Count; i++){
			RoadSegment segment = rs.segments[i];
			
			GameObject sensor = Instantiate(sensorPrefab as UnityEngine.GameObject) as GameObject;
			
			sensor.transform.position = new Vector3(segment.GetXAt(0),segment.GetYAt(0),-segment.zorder);
			
			sensor.transform.parent = RoadSensorContainer.transform;
			sensor.gameObject.SetActive(true);
            sensor.layer = LayerMask.NameToLayer ( "RoadSensors" );
            sensor.tag = "ChangeLayerSensor";

            ChangeLayerSensorData changeLayerSensorData = sensor.AddComponent < ChangeLayerSensorData > ( );
            changeLayerSensorData.z = -segment.zorder;
		}

		if ( GameSetup.chal.type == ChallengeType.Crash ) {
			for (int i = 0; i < RoadSystem.current.segments.Count; ++i) {
				RoadSegment segment = rs.segments [i];
				// A segment with no outgoing links is an end of the road, so its exit point gets a
				// sensor tagged for leaving the screen.
				if (segment._leadsTo.Count == 0) {
					GameObject sensor = Instantiate (sensorPrefab as UnityEngine.GameObject) as GameObject;

					sensor.transform.position = new Vector3 (segment.exitPoint.x, segment.exitPoint.y, -segment.zorder);

					sensor.transform.parent = RoadSensorContainer.transform;
					sensor.gameObject.SetActive (true);
					sensor.layer = LayerMask.NameToLayer ("RoadSensors");
					sensor.tag = "ExitScreenSensor";
				}
			}
		}
	}
	
	public void DestroyRoadSensors(){
		throw new UnityException ( "Not implemented" );
	}
}
/// <summary>
/// Holds the negated zorder of the segment whose start the sensor marks.
/// </summary>
public class ChangeLayerSensorData : MonoBehaviour {
	public float z;
}
