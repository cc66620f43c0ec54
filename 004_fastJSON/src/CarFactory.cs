/*
 * Spawns cars from CarObjectPool onto road entrances. The two convenience overloads look up or
 * wrap a single definition and pass it to the list overload. That overload picks an open starting
 * segment and a car type, takes an instance from the pool and calls Init on it. A three-slot
 * record of recent car IDs steers the random choice away from repeats, and the last injected
 * vehicle is kept in lastInjection. Each failure path returns false, and most of them log the
 * reason.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarFactory
{
    private const int NB_CARS_TRACKER = 3;
    public static BaseVehicle lastInjection = null;
    private static List<string> lastCarsInjected;
    private static List<CarDefinition> inlineList = new List<CarDefinition>();

    static CarFactory()
    {
        
        // Filled with empty strings so the shift in injectCar always has three slots to move.
        lastCarsInjected = new List<string>(NB_CARS_TRACKER);
        for(int i =0;i< NB_CARS_TRACKER; i++) {
            lastCarsInjected.Add(string.Empty);
        }
    }

    public static bool injectCar(string requestedType, bool canSpawnMore = true, RoadSegment s = null)
    {
        return injectCar(CarDefinitionMaster.GetCarDefById(requestedType), canSpawnMore, s);
    }

    /// <summary>
    /// Reuses one static list instead of allocating a new one; its contents are replaced on each
    /// call.
    /// </summary>
    public static bool injectCar(CarDefinition requestedType, bool canSpawnMore, RoadSegment s = null)
    {
        inlineList.Clear();
        inlineList.Add(requestedType);
        return injectCar(inlineList, canSpawnMore, s);
    }

    public static bool injectCar(List<CarDefinition> requestedTypes, bool canSpawnMore, RoadSegment s = null)
    {
        // The segment search uses the largest body size among the requested types.
        BodySize maxSize = CarDefinitionMaster.GetAllCarSizeIn(requestedTypes);

        int attempts = 0;
        if (s == null)
        {
            // Tries random starting segments until one has an open entrance, up to 40 tries; a
            // null result from the road system stops the search at once.
            while (true)
            {
                // Find random starting segment of this car size config.
                s = RoadSystem.current.FindRandomStartingForType(maxSize);
                if (s == null)
                    break;

                attempts++;
                if (s.IsEntranceOpen())
                    break;
                else if (attempts >= 40)
                    break;
    
            }
        }

        if (s == null || (attempts >= 40 && !s.IsEntranceOpen()))
        {
            Debug.Log("Could not find an open entrance");
            return false;
        }

        if (!s.IsEntranceOpen())
        {
            Debug.Log("Why is the entrance not opened suddedly?");
            return false;
        }

        CarDefinition requested;

        if (CarDefinitionMaster.IsSingleType(requestedTypes))
        {
            requested = requestedTypes[0];
        }
        else
        {
            // Draws random types up to 100 times. A draw is rejected if the segment refuses its
            // body size, if it was used in the last three injections during the first four
            // attempts, or if no pooled instance of it is left.
            attempts = 0;
            do
            {
                attempts++;
                requested = ChallengeCarFilter.GetRandomCar(requestedTypes);
                if (requested != null)
                {
                    if (!s.isVehicleAllowed(requested.data.bodySize))
                    {
                        requested = null;
                    }
                    else if (attempts < 5 && lastCarsInjected.Contains(requested.data.carId))
                    {
                        requested = null;
                    }
                    else if (CarObjectPool.instance.CountObjectInPoolForType(requested.data.carId) <= 0)
                    {
                        requested = null;
                    }
                }
            } while (requested == null && attempts < 100);   
        }

        if (requested == null)
        {
            Debug.Log("Car data is null or infinite counter trigger - did we run out of cars?");
            return false;
        }

        // Only the single-type path can reach this with an empty pool, since the random loop
        // already rejects types with none left.
        if (CarObjectPool.instance.CountObjectInPoolForType(requested.data.carId) <= 0 && !canSpawnMore)
        {
            Debug.Log("No more cars left in pool and not allowed to create more instances: " + requested.data.carId);
            return false;
        }
       
        BaseVehicle c   = CarObjectPool.instance.GetObjectForType(requested.data.carId, true);
        if (c == null)
        {
            return false;
        }

        // A vehicle that refuses injection goes straight back to the pool.
        if (!c.CanInject())
        {
            CarObjectPool.instance.PoolObject(c);
            return false;
        }

        c.Init(s, requested.data);

        // Shifts the recent IDs back and puts the new one first, so [a, b, c] becomes [d, a, b].
        for (int i = NB_CARS_TRACKER - 1; i > 0; i--)
        {
            lastCarsInjected[i] = lastCarsInjected[i - 1];
        }
        lastCarsInjected[0] = requested.data.carId;

        lastInjection = c;

        PlayerData.i.incStat(StatType.CARS_SEEN);
        return true;
    }
}
