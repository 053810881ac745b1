/*
 * Spawns AI ship caravans around the world centre so that about SHIP_COUNT targets stay within
 * RADIUS. Start sorts the ship prefabs by level, then a coroutine first fills the area with
 * caravans placed inside the circle. After that it checks every five seconds and adds caravans on
 * the circle's edge while a player ship exists. A caravan is either one weak fisher circling its
 * spawn point or a line of 2 or 3 ships, each following the previous one. The ships are scaled to
 * the player's level and difficulty, and each is registered with the world's Activator.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Generator : MonoBehaviour {

    const float RADIUS = 300;
    const int ROUTE_LENGTH = 10;
    const float ROUTE_MIN_LINE = 100;
	const int SHIP_COUNT = 12;
    Controller controller;
    public Ship[] ships;

    protected void Start()
    {
        controller = GameObjectHelper.GetParentComponent<Controller>(gameObject);
        int n = ships.Length;
        float[] levels = new float[n];
        for (int i = 0; i < n; i++)
        {
            levels[i] = ships[i].CalculateLevel();
        }
        // Sorts ships by their levels, ascending, so ships[0] is the weakest prefab; CreateCaravan
        // and createFisher depend on this.
        System.Array.Sort(levels, ships);
        StartCoroutine(generate());
    }

    IEnumerator generate()
    {
        yield return new WaitForSeconds(0.1f);

        
        do
        {
            CreateCaravan(World.sharedWorld.transform, UnityEngine.Random.Range(2, 4), true);
            yield return new WaitForSeconds(0.1f);
        }
        while (Physics.OverlapSphere(World.sharedWorld.transform.position, RADIUS, World.TARGET_MASK).Length < SHIP_COUNT);


        while (true)
        {
			if (controller.ship)
			{
	            int count = Physics.OverlapSphere(World.sharedWorld.transform.position, RADIUS, World.TARGET_MASK).Length;
	            if (count < SHIP_COUNT)
	            {
	                CreateCaravan(World.sharedWorld.transform, UnityEngine.Random.Range(2, 4), false);
	            }
			}
            yield return new WaitForSeconds(5);
        }

    }

    static List<Vector3> routeAround(Vector3 pos)
    {
        List<Vector3> route = new List<Vector3>();
        // Builds the corners of a 160-unit square centred on pos: (+80,+80), (-80,+80), (-80,-80),
        // (+80,-80).
        pos.x += 80;
        pos.z += 80;
        route.Add(pos);

        pos.x -= 160;
        route.Add(pos);

        pos.z -= 160;
        route.Add(pos);

        pos.x += 160;
        route.Add(pos);

        return route;

    }

    public static Vector3[] RandomRoute(int length, Vector3 center, float radius)
    {
        const float minDist = 100;
        const float minDistSqr = minDist * minDist;
        Vector3[] route = new Vector3[length];
        // A point closer than 100 to the previous one is rejected, and the loop retries without
        // advancing i, with no limit on tries. Radius must therefore allow points 100 apart, and
        // only neighbouring points are checked.
        for (int i = 0; i < route.Length;)
        {
            Vector3 pos = center + UnityEngine.Random.insideUnitSphere * radius;
            pos.y = 0;
            if (i > 0)
            {
                if ((route[i - 1] - pos).sqrMagnitude < minDistSqr)
                {
                    continue;
                }
            }

            route[i] = pos;
            i++;
        }
        return route;
    }

    public void CreateCaravan(Transform trans, int count, bool inside)
    {
        // Peaceful four times in five.
        bool peace = UnityEngine.Random.Range(0, 5) != 2;
        float angle = UnityEngine.Random.Range(0, Mathf.PI * 2);
        // Outside spawns sit exactly on the RADIUS circle; inside spawns use a random distance
        // between 100 and 300.
        float line = RADIUS;

        if (inside)
        {
            line = UnityEngine.Random.Range(ROUTE_MIN_LINE, RADIUS);
        }
        Vector3 localPos = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * line;
        // TransformPoint applies the transform's rotation and scale to the offset, not just its
        // position.
        Vector3 pos = trans.TransformPoint(localPos);
        float shipLevel = controller.ship.CalculateLevel();
        // Players weaker than the weakest prefab always get a fisher, and other players get one
        // with chance one in five.
        if (shipLevel < ships[0].CalculateLevel() || UnityEngine.Random.Range(0, 5) == 2)
        {
            createFisher(pos).Moving();
            return;
        }

        Ship prev = null;
        int group = World.ENEMY_GROUP;
        Vector3[] positions = RandomRoute(ROUTE_LENGTH, trans.position, RADIUS);
        // Range(2, 4) with ints gives 2 or 3 ships. All of them spawn at the same point, and each
        // later ship follows the previous one as leader.
        for (int i = 0; i < count; i++)
        {
            Ship ship = createShip(pos, shipLevel);
            ship.group = group;
            ship.peace = peace;
            if (!peace)
            {
                ship.sailColor = new Color(0.1f,0.1f,0.1f,1);
            }
            ship.speed -= 0.2f;
            ship.leader = prev;
            // Integer Range excludes its upper bound, so the +1 lets each level go from 0 up to
            // the player's own level.
            ship.levelArmor = UnityEngine.Random.Range(0, controller.ship.levelArmor + 1);
            ship.levelCannon = UnityEngine.Random.Range(0, controller.ship.levelCannon + 1);
            ship.levelSail = UnityEngine.Random.Range(0, controller.ship.levelSail + 1);
            ShipAI ai = ship.GetComponent<ShipAI>();
            // Only followers get the shared route; the first ship, having no leader, gets none.
            if (ai && prev != null)
            {
                ai.route = new List<Vector3>(positions);
            }


            prev = ship;

            ship.Moving();
        }



    }

    float getLifeK()
    {
        if (controller)
        {
            // Difficulty 0, 1 and 2 scale enemy life to 20%, 35% and 50%. Any other value, or a
            // missing controller, uses 35%.
            switch (controller.difficult)
            {
                case 0:
                    return 0.2f;
                case 1:
                    return 0.35f;
                case 2:
                    return 0.5f;
            }
        }
        return 0.35f;
    }

    Ship createShip(Vector3 pos, float level)
    {
        Ship ship = null;
        while (ship == null)
        {
            int type = UnityEngine.Random.Range(0, ships.Length);
            // Accepts prefabs up to 1.2 times the player's level; for a player at level 10, ships
            // up to level 12 qualify. Rejected draws repeat without limit, which ends because
            // CreateCaravan only gets here when ships[0] is at or below the player's level.
            if (ships[type].CalculateLevel() > level * 1.2f)
                continue;
            ship = (Ship)Instantiate(ships[type], pos, Quaternion.identity);
            ship.group = World.ENEMY_GROUP;
            ship.life *= getLifeK();
            World.sharedWorld.activator.Register(ship.gameObject);
        }
        return ship;
    }

    Ship createFisher(Vector3 pos)
    {
        Ship ship = (Ship)Instantiate(ships[0], pos, Quaternion.identity);
        ship.group = World.ENEMY_GROUP;
        ship.life *= 0.4f;
        // Price keeps 40% rounded, so a price of 25 becomes 10.
        ship.price = Mathf.RoundToInt(ship.price * 0.4f);
        ShipAI ai = ship.GetComponent<ShipAI>();
        if (ai)
        {
            ai.route = routeAround(pos);
        }
        World.sharedWorld.activator.Register(ship.gameObject);
        return ship;
    }
}
