/*
 * Places a crashed car of a configured type at this object's position as scenery, with preset
 * damage; an unknown type disables the prop. InitAllProps sets up every prop in the scene that has
 * no car yet, so repeated calls skip those already done.
 */
using UnityEngine;

public class CarProp : MonoBehaviour {

    public string carTypeId;

    private Car car;

    public float damage;

    private void Init()
    {
        CarDefinition data = CarDefinitionMaster.GetCarDefById(carTypeId);
        if (data == null)
        {
            gameObject.SetActive(false);
            return;
        }
        car = CarObjectPool.instance.GetObjectForType(carTypeId, true) as Car;
        car.transform.parent = transform;
        car.Init(null, data.data);
        car.transform.localPosition = Vector3.zero;
        car.transform.localRotation = Quaternion.identity;
        car.damage = damage;
        car.Crash();
		
		
    }

    public static void InitAllProps()
    {
        CarProp[] props = FindObjectsOfType<CarProp>();
        foreach(CarProp cp in props)
        {
            if(cp.car == null)
            {
                cp.Init();
            }
        }
    }
}
