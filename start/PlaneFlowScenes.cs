// The flow of a plane mission level: the triggers that the camera passes in order (attacks, attacks
// along paths, camera moves, checkpoints, the level's end), the survival waves' templates, the
// world streaming of the scenery, and the level scripts on their objects.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The level's triggers from start to end (ascending z: the camera fires them in
	/// order), the survival templates under GameplaySurvival, the streamed scenery and the level
	/// scripts.</summary>
	static void PlaneLevelFlow(camera_movement cm, GameObject player, EnemyManager planes, EnemyManager turrets, ExplosionSetList explosions)
	{
		cm.gameObject.AddComponent(typeof(SplineControllerEx));
		explosions.explosion_set_factory.explosion_ground.shake_amplitude = 3f;
		explosions.explosion_set_tank.explosion_ground.shake_amplitude = 1f;
		EnemyManager path_planes = PlaneEnemyPool("enemy_path_planes", PlanePathPlane(), eEnemyType.ET_FORMATION, 8);

		// Paths of the attacks, laid where the camera is when their trigger fires: from ahead on the
		// right, past the player, to behind on the left.
		attack_spline path_1 = PlaneAttack("attack_path_1", 600f, path_planes, 4, Vector3.zero, Vector3.zero);
		path_1.spline = PlanePath("attack_path_1_path", path_1.transform, path_1.transform.position, 5f, false,
			new Vector3(60f, 40f, 840f), new Vector3(30f, 40f, 800f), new Vector3(0f, 40f, 750f), new Vector3(-30f, 40f, 680f), new Vector3(-60f, 40f, 540f));
		attack_spline path_2 = PlaneAttack("attack_path_2", 720f, path_planes, 4, Vector3.zero, Vector3.zero);
		path_2.spline = PlanePath("attack_path_2_path", path_2.transform, path_2.transform.position, 5f, false,
			new Vector3(-60f, 40f, 960f), new Vector3(-30f, 40f, 920f), new Vector3(0f, 40f, 870f), new Vector3(30f, 40f, 800f), new Vector3(60f, 40f, 660f));
		attack_spline path_2_turrets = PlaneAttack("attack_path_2_turrets", 720f, turrets, 2, new Vector3(-30f, -40f, 150f), new Vector3(60f, 0f, 0f));
		path_2_turrets.transform.parent = path_2.transform;
		path_2.childs_attacks = new attack_spline[] { path_2_turrets };

		// Planes that circle ahead on the right (a closed path, flown again and again) until the camera leaves
		// them behind.
		attack_spline circle = PlaneAttack("attack_circle", 860f, path_planes, 3, Vector3.zero, Vector3.zero);
		circle.spawn_interval = 1f;
		circle.spline = PlanePath("attack_circle_path", circle.transform, circle.transform.position, 4f, false,
			new Vector3(95f, 40f, 1000f), new Vector3(70f, 40f, 1025f), new Vector3(45f, 40f, 1000f), new Vector3(70f, 40f, 975f));
		circle.spline.WrapMode = eWrapMode.LOOP;
		circle.spline.AutoClose = true;

		// A camera move: the camera swings out to the right and back, looking down on the level.
		Spline camera_path = PlanePath("camera_path_1", null, new Vector3(0f, 40f, 380f), 8f, true,
			new Vector3(0f, 163f, 327f), new Vector3(40f, 150f, 367f), new Vector3(60f, 140f, 407f), new Vector3(40f, 150f, 447f), new Vector3(0f, 163f, 487f));

		checkpoint level_end = PlaneCheckpoint("level_end", 1000f);
		level_end.level_end = true;
		cm.trigger_list = new Transform[]
		{
			PlaneAttack("attack_planes_1", 40f, planes, 3, new Vector3(-20f, 0f, 200f), new Vector3(20f, 0f, 0f)).transform,
			PlaneAttack("attack_turrets_1", 100f, turrets, 2, new Vector3(-30f, -40f, 150f), new Vector3(60f, 0f, 0f)).transform,
			PlaneCheckpoint("checkpoint_1", 300f).transform,
			camera_path.transform,
			PlaneAttack("attack_planes_2", 560f, planes, 4, new Vector3(-30f, 0f, 200f), new Vector3(20f, 0f, 0f)).transform,
			path_1.transform,
			PlaneAttack("attack_turrets_2", 640f, turrets, 3, new Vector3(-40f, -40f, 150f), new Vector3(40f, 0f, 0f)).transform,
			path_2.transform,
			PlaneCheckpoint("checkpoint_2", 800f).transform,
			circle.transform,
			level_end.transform,
		};

		// Survival: its own waves, picked from the attack templates under it (laid out for the
		// camera's start; a wave is moved to where the camera is).
		GameObject survival = Make("GameplaySurvival", null, typeof(GameplaySurvival));
		PlaneAttack("survival_planes", 0f, planes, 5, new Vector3(-40f, 0f, 200f), new Vector3(20f, 0f, 0f)).transform.parent = survival.transform;
		PlaneAttack("survival_turrets", 0f, turrets, 3, new Vector3(-40f, -40f, 150f), new Vector3(40f, 0f, 0f)).transform.parent = survival.transform;
		attack_spline survival_path = PlaneAttack("survival_path", 0f, path_planes, 6, Vector3.zero, Vector3.zero);
		survival_path.transform.parent = survival.transform;
		survival_path.spline = PlanePath("survival_path_path", survival_path.transform, survival_path.transform.position, 5f, false,
			new Vector3(60f, 40f, 240f), new Vector3(30f, 40f, 200f), new Vector3(0f, 40f, 150f), new Vector3(-30f, 40f, 80f), new Vector3(-60f, 40f, -60f));

		PlaneWorldClipper();
		PlaneLevelScripts(player);
	}

	/// <summary>A Spline at a place through nodes named in order (node_0, node_1...), as its
	/// children; a camera path's nodes look down on the level.</summary>
	static Spline PlanePath(string name, Transform parent, Vector3 position, float duration, bool camera, params Vector3[] nodes)
	{
		Spline spline = Make(name, parent, typeof(Spline)).GetComponent<Spline>();
		spline.transform.position = position;
		spline.Duration = duration;
		spline.OrientationMode = camera ? eOrientationMode.NODE : eOrientationMode.TANGENT;
		for (int i = 0; i < nodes.Length; i++)
		{
			Transform node = Make("node_" + i, spline.transform).transform;
			node.position = nodes[i];
			node.rotation = Quaternion.Euler(48f, nodes[i].x * -0.25f, 0f);
		}
		return spline;
	}

	/// <summary>The template of the planes that fly an attack's path, firing back at the player
	/// from the "mid" mount of their weapon set.</summary>
	static GameObject PlanePathPlane()
	{
		GameObject go = Make("enemy_path_plane", null, typeof(SplineControllerEx), typeof(EnemyInfo), typeof(destroyable), typeof(WeaponsDef), typeof(BoxCollider));
		go.layer = PlaneLayerEnemy;
		((BoxCollider)go.collider).size = new Vector3(10f, 4f, 10f);
		destroyable d = go.GetComponent<destroyable>();
		d.health = 20f;
		d.score = 150;
		d.drop_bonus = true;
		d.bonus_type = eBonusType.BONUS_COIN_50;
		WeaponsDef mounts = go.GetComponent<WeaponsDef>();
		mounts.cannon_mid = PlaneChild("enemy_path_plane_mount", go.transform).transform;
		return go;
	}

	/// <summary>Scenery that WorldClipper streams in ahead of the camera and out behind it: rocks
	/// (the object itself), a forest (layer 22: its group, then the tree) and a bridge (layer 18:
	/// its whole group).</summary>
	static void PlaneWorldClipper()
	{
		GameObject rock_1 = PlaneScenery("rock_1", null, 0, 70f);
		GameObject forest = PlaneScenery("forest_1", null, 0, 140f);
		GameObject tree_a = PlaneScenery("tree_a", forest.transform, 22, 130f);
		GameObject tree_b = PlaneScenery("tree_b", forest.transform, 22, 150f);
		GameObject bridge = PlaneScenery("bridge_1", null, 0, 240f);
		GameObject deck = PlaneScenery("bridge_1_deck", bridge.transform, 18, 240f);
		PlaneScenery("bridge_1_pillar", bridge.transform, 0, 240f);
		GameObject rock_2 = PlaneScenery("rock_2", null, 0, 320f);
		WorldClipper clipper = Make("WorldClipper", null, typeof(WorldClipper)).GetComponent<WorldClipper>();
		clipper.renderer_list_check_in = new MyRendererInfo[]
		{
			PlaneClip(rock_1, 60f, 80f), PlaneClip(tree_a, 120f, 140f), PlaneClip(tree_b, 140f, 160f),
			PlaneClip(deck, 220f, 260f), PlaneClip(rock_2, 310f, 330f),
		};
		clipper.renderer_list_check_out = (MyRendererInfo[])clipper.renderer_list_check_in.Clone();
	}

	static GameObject PlaneScenery(string name, Transform parent, int layer, float z)
	{
		GameObject go = Make(name, parent, typeof(MeshRenderer));
		go.layer = layer;
		go.transform.position = new Vector3(0f, 0f, z);
		return go;
	}

	static MyRendererInfo PlaneClip(GameObject go, float min_z, float max_z)
	{
		return new MyRendererInfo { m_object = go, m_min_z = min_z, m_max_z = max_z };
	}

	/// <summary>The level's scripted objects: a factory of two chimneys, a radar that turns after
	/// the player, blinking lights, traffic, a drawbridge and a lift, the river, the lake and the sea,
	/// and a row of houses to bomb.</summary>
	static void PlaneLevelScripts(GameObject player)
	{
		// The factory falls when both chimneys are down (destroyed_counter2, then its destroyable).
		GameObject factory = PlaneTarget("factory", null, new Vector3(-40f, 0f, 420f), 200f, 500, eEnemyType.ET_BUILDING, typeof(destroyed_counter2));
		factory.GetComponent<destroyable>().explosion_type = eExplosionSetType.EXPLOSION_SET_FACTORY;
		factory.GetComponent<destroyed_counter2>().destroyed_count = 2;
		PlaneTarget("factory_chimney_1", factory.transform, new Vector3(-45f, 10f, 420f), 20f, 100, eEnemyType.ET_TENT);
		PlaneTarget("factory_chimney_2", factory.transform, new Vector3(-35f, 10f, 420f), 20f, 100, eEnemyType.ET_TENT);

		// The radar turns after the player until its dish is shot (destroyed_counter): then it
		// stops, its shadow goes and it smokes.
		GameObject radar = Make("radar", null, typeof(LookAtTarget), typeof(Shadow), typeof(destroyed_counter), typeof(particle_emit));
		radar.transform.position = new Vector3(40f, 0f, 260f);
		radar.GetComponent<LookAtTarget>().target_transform = player.transform;
		radar.GetComponent<LookAtTarget>().axis_xyz = 1;
		radar.GetComponent<LookAtTarget>().smooth = 2f;
		radar.GetComponent<Shadow>().shadow = Make("radar_shadow", null).transform;
		radar.GetComponent<Shadow>().shadow_pos = new Vector3(0f, 0.5f, 0f);
		radar.GetComponent<destroyed_counter>().destroyed_count = 1;
		particle_emit smoke = radar.GetComponent<particle_emit>();
		smoke.particle_emitter = PlaneChild("radar_smoke", radar.transform, typeof(ParticleEmitter)).particleEmitter;
		smoke.particle_emitter.emit = false;
		smoke.on_destroy = true;
		smoke.deactivate_self = false;
		smoke.emit_time = 2f;
		PlaneTarget("radar_dish", radar.transform, new Vector3(40f, 8f, 260f), 20f, 100, eEnemyType.ET_NONE);

		// Runway lights: red and green take turns every half second.
		activator_loop lights = Make("runway_lights", null, typeof(activator_loop)).GetComponent<activator_loop>();
		lights.start_time = 1f;
		lights.time_interval = 0.5f;
		lights.activate_objects = new GameObject[] { Make("light_red", lights.transform, typeof(Light)) };
		lights.deactivate_objects = new GameObject[] { Make("light_green", lights.transform, typeof(Light)) };

		// Traffic on the road: a truck from Resources after a second.
		Engine.RegisterPrefab("truck", () => Make("truck", null, typeof(MeshFilter), typeof(MeshRenderer)).transform);
		AutoSpawn traffic = Make("road_traffic", null, typeof(AutoSpawn)).GetComponent<AutoSpawn>();
		traffic.transform.position = new Vector3(20f, 0f, 150f);
		traffic.spawnName = "truck";
		traffic.isCar = true;
		traffic.delay = 1f;

		// The drawbridge opens and the lift rises (to their objects' poses), then they rest.
		GameObject span = Make("drawbridge_span", null, typeof(MeshRenderer));
		span.transform.position = new Vector3(0f, 0f, 500f);
		RotationSlerp open = Make("drawbridge_open", null, typeof(RotationSlerp)).GetComponent<RotationSlerp>();
		open.transform.rotation = Quaternion.Euler(-60f, 0f, 0f);
		open.animated_object = span.transform;
		open.anim_length = 2f;
		GameObject cabin = Make("lift_cabin", null, typeof(MeshRenderer));
		cabin.transform.position = new Vector3(-20f, 0f, 520f);
		PositionLerp lift = Make("lift_top", null, typeof(PositionLerp)).GetComponent<PositionLerp>();
		lift.transform.position = new Vector3(-20f, 30f, 520f);
		lift.animated_object = cabin.transform;
		lift.anim_length = 3f;

		// Water: the river flows, the lake and the sea shimmer, the sea's surface waves, a banner
		// flaps, the sun lights the level.
		PlaneChild("river", null, typeof(MeshRenderer), typeof(uv_shift), typeof(uv_shift_lightmap)).GetComponent<uv_shift>().u_shift = 0f;
		PlaneChild("lake", null, typeof(MeshRenderer), typeof(uv_shift_lightmap_random));
		GameObject sea = PlaneChild("sea", null, typeof(MeshFilter), typeof(MeshRenderer), typeof(mesh_waves), typeof(uv_shift_water), typeof(uv_shift_reflective));
		sea.layer = 4;
		Vector3[] surface = new Vector3[16];
		for (int i = 0; i < surface.Length; i++) surface[i] = new Vector3(i % 4 * 10f, 0f, i / 4 * 10f);
		sea.GetComponent<MeshFilter>().sharedMesh.vertices = surface;
		uv_shift_tiled banner = PlaneChild("banner", null, typeof(MeshRenderer), typeof(uv_shift_tiled)).GetComponent<uv_shift_tiled>();
		banner.u_tiles = 4;
		banner.v_tiles = 2;
		PlaneChild("sun", null, typeof(Light), typeof(SetupLight)).transform.rotation = Quaternion.Euler(50f, 30f, 0f);

		// Houses along the road, for the bombs.
		for (int i = 0; i < 60; i++)
			PlaneTarget("house_" + (i + 1), null, new Vector3(i % 2 == 0 ? -25f : 25f, 0f, 150f + i * 13f), 30f, 50, eEnemyType.ET_BUILDING);
	}

	/// <summary>Something on the ground to destroy: counted by its kind when it goes.</summary>
	static GameObject PlaneTarget(string name, Transform parent, Vector3 position, float health, int score, eEnemyType type, params System.Type[] more)
	{
		GameObject go = Make(name, parent, typeof(destroyable), typeof(BoxCollider));
		foreach (System.Type t in more) go.AddComponent(t);
		go.layer = PlaneLayerEnemy;
		go.transform.position = position;
		((BoxCollider)go.collider).size = new Vector3(8f, 8f, 8f);
		destroyable d = go.GetComponent<destroyable>();
		d.health = health;
		d.score = score;
		d.enemy_type = type;
		d.ground_object = true;
		d.explosion_type = eExplosionSetType.EXPLOSION_SET_TANK;
		return go;
	}
}
