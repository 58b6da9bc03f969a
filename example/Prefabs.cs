// The prefabs the game loads through Resources.Load (aircraft, levels, pooled objects), built in code as plain objects without art.
using UnityEngine;

/// <summary>
/// Register must run before any of these paths is loaded; Scene.Build calls it as its first step.
/// Touch, Loop and Grounded are used by the example to drive triggers and wheel contact by hand.
/// </summary>
public static class Prefabs
{
	// GroundLayerMask: Default and Water. Level triggers sit on layer 2 and the 3D cockpit controls on layer 5, out of the raycasts.
	const int GroundLayers = 1 | 1 << 4;

	public static void Register()
	{
		// Each aircraft kind gets four variants, p = 0 to 3, which matches the four planes per
		// mode that Scene gives PlaneManager.
		for (int p = 0; p < 4; p++)
		{
			// The path is the prefix plus the plane index, for example "Aircraft/Arcade2". Scene
			// uses "Aircraft/Arcade" or "Aircraft/Cockpit" as each mode's AircraftPrefix.
			Resources.Register("Aircraft/Arcade" + p, Arcade(p));
			Resources.Register("Aircraft/Cockpit" + p, Cockpit(p));
		}
		// Levels differ only in their hoop count (2 + level % 3), so each mode shares three level prefabs.
		GameObject[] arcade = new GameObject[3], cockpit = new GameObject[3];
		// k = 0, 1, 2 builds levels with 2, 3 and 4 hoops, so index k holds the prefab for any
		// level number n with n % 3 == k.
		for (int k = 0; k < 3; k++)
		{
			arcade[k] = Level(2 + k, false);
			cockpit[k] = Level(2 + k, true);
		}
		// The same prefab object is registered under many keys. Arcade_1 maps to arcade[1] (3
		// hoops), Arcade_3 to arcade[0] (2 hoops), and Arcade_40 (40 % 3 = 1) to 3 hoops.
		for (int n = 1; n <= 40; n++) Resources.Register("Levels/Arcade_" + n, arcade[n % 3]);
		for (int n = 1; n <= 10; n++) Resources.Register("Levels/Original_" + n, arcade[n % 3]);
		// Cockpit and Chaos levels 1 to 5 share the three cockpit prefabs by the same n % 3 rule.
		for (int n = 1; n <= 5; n++)
		{
			Resources.Register("Levels/Cockpit_" + n, cockpit[n % 3]);
			Resources.Register("Levels/Chaos_" + n, cockpit[n % 3]);
		}
		// Tutorial level 0 follows the rule too: 0 % 3 = 0, so it gets the two-hoop arcade level.
		Resources.Register("Levels/Tutorial_0", arcade[0]);
		// These two names get a bare prefab with no components added here.
		foreach (string name in new[] { "radarsphere", "groundfire" })
			Resources.Register(name, Engine.NewPrefab(name));
		// Each name listed in Wrapper.sources becomes a prefab with a Collider and a cObject,
		// registered under that same name.
		foreach (string name in Wrapper.sources)
		{
			GameObject g = Engine.NewPrefab(name);
			g.AddComponent<Collider>();
			g.AddComponent<cObject>();
			Resources.Register(name, g);
		}
	}

	// What the physics engine delivers: the plane's body entering or leaving a level trigger (hoop, landing zone, no-fly zone, water, ground).
	public static void Touch(GameObject trigger, bool enter = true)
	{
		// This needs a spawned aircraft, so that BodyTrigger.Instance exists. The trigger object
		// needs a Collider, which every Box carries. Pass enter = false for leaving.
		Host.Trigger(BodyTrigger.Instance.gameObject, trigger.GetComponent<Collider>(), enter);
	}

	/// <summary>
	/// This is a linear search over every LoopScript in the scene. It returns null when no hoop has
	/// the id, and Program relies on that null to end its walk through a level. Ids run from 0 to
	/// count, with the goal included.
	/// </summary>
	public static LoopScript Loop(int id)
	{
		foreach (LoopScript l in Object.FindObjectsOfType(typeof(LoopScript)))
			if (l.id == id) return l;
		return null;
	}

	// Wheel contact, which the plain physics does not compute.
	public static void Grounded(bool on)
	{
		// Every WheelCollider in the scene is set at once, so all spawned aircraft share the
		// value.
		foreach (WheelCollider w in Object.FindObjectsOfType(typeof(WheelCollider)))
			w.isGrounded = on;
	}

	/// <summary>
	/// SetParent with false keeps local values, so the position given is relative to the parent.
	/// </summary>
	static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent.transform, false);
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static T Add<T>(GameObject parent, string name, float x = 0, float y = 0, float z = 0) where T : Component
	{
		return Child(parent, name, x, y, z).AddComponent<T>();
	}

	/// <summary>
	/// The scale doubles as the box size, for example 8×8×2 for a hoop. The tag and layer decide
	/// how the object is treated; layer 2 and layer 5 fall outside GroundLayers.
	/// </summary>
	static GameObject Box(GameObject parent, string name, string tag, int layer, Vector3 pos, Vector3 size)
	{
		GameObject g = Child(parent, name, pos.x, pos.y, pos.z);
		g.tag = tag;
		g.layer = layer;
		g.transform.localScale = size;
		g.AddComponent<Collider>();
		return g;
	}

	// The flying part of both aircraft: rigidbody, body collider with BodyTrigger, three wheels and the camera points.
	static GameObject Body(GameObject root)
	{
		// The body is a child of the prefab root. Arcade and Cockpit attach their flight script to
		// this same object, next to the Rigidbody.
		GameObject b = Child(root, "Body");
		b.AddComponent<Rigidbody>();
		b.AddComponent<Collider>();
		b.AddComponent<BodyTrigger>();
		// Wheel local positions are (-1, -0.5, 0.5), (1, -0.5, 0.5) and (0, -0.5, -2): two front
		// wheels and one at the tail.
		float[] wx = { -1f, 1f, 0f }, wz = { 0.5f, 0.5f, -2f };
		for (int i = 0; i < 3; i++)
		{
			GameObject w = Child(b, "Wheel" + i, wx[i], -0.5f, wz[i]);
			w.transform.localScale = Vector3.one * 0.4f;
			w.AddComponent<WheelCollider>();
			w.AddComponent<WheelWaterCheck>();
		}
		// These names are looked up with transform.Find in Arcade and Cockpit, so renaming one
		// here leaves that camera field null. The reverse point sits in front of the plane and is
		// turned 180 degrees to face back.
		Child(b, "CamForward", 0, 2.5f, -8);
		Child(b, "CamReverse", 0, 2.5f, 8).transform.localRotation = Quaternion.Euler(0, 180, 0);
		Child(b, "CamFirstPerson", 0, 0.8f, 0.5f);
		return b;
	}

	static GameObject Arcade(int plane)
	{
		GameObject root = Engine.NewPrefab("Arcade" + plane);
		GameObject b = Body(root);
		Motorcycle_Controller mc = b.AddComponent<Motorcycle_Controller>();
		mc.body = b.GetComponent<Rigidbody>();
		mc.audioSource = b.AddComponent<AudioSource>();
		// Passing true includes inactive children, so all three wheels built by Body are
		// collected.
		mc.wheels.AddRange(b.GetComponentsInChildren<WheelCollider>(true));
		mc.camTargPosForward = b.transform.Find("CamForward");
		mc.camTargPosReverse = b.transform.Find("CamReverse");
		mc.camTargPosFirstPerson = b.transform.Find("CamFirstPerson");
		// The start and target camera points are extra children of the body, placed behind, ahead
		// and above it.
		mc.InstancedCamPos = Child(b, "CamStart", 0, 4, -12).transform;
		mc.camTargPos = Child(b, "CamTarget", 0, 0, 5);
		mc.camTargPosUP = Child(b, "CamTargetUp", 0, 3, 5);
		mc.trail1 = Child(b, "Trail1", -3, 0, -0.5f);
		mc.trail2 = Child(b, "Trail2", 3, 0, -0.5f);
		mc.propellors.Add(Child(b, "Propellor", 0, 0, 1.6f));
		mc.aileronL = Child(b, "AileronL", -2, 0, 0);
		mc.aileronR = Child(b, "AileronR", 2, 0, 0);
		mc.elevators = Child(b, "Elevators", 0, 0, -2.5f);
		mc.rudder = Child(b, "Rudder", 0, 0.5f, -2.5f);
		b.AddComponent<MapLineRendererManager>();
		mc.GroundLayerMask = GroundLayers;
		// Speed grows with the plane index: plane 0 has maxSpeed 15 and forwardForce 13, and plane
		// 3 has 21 and 19.
		mc.SpeedMeterFakeMaxIndex = plane;
		mc.maxSpeed = 15f + 2f * plane;
		mc.forwardForce = 13f + 2f * plane;
		return root;
	}

	static GameObject Cockpit(int plane)
	{
		GameObject root = Engine.NewPrefab("Cockpit" + plane);
		GameObject b = Body(root);
		Cockpit_PlaneScript ps = b.AddComponent<Cockpit_PlaneScript>();
		ps.body = b.GetComponent<Rigidbody>();
		ps.windSource = b.AddComponent<AudioSource>();
		// Two separate AudioSources on the body, one for wind and one for the engine.
		ps.engineSource = b.AddComponent<AudioSource>();
		ps.wheels.AddRange(b.GetComponentsInChildren<WheelCollider>(true));
		ps.camTargPosForward = b.transform.Find("CamForward");
		ps.camTargPosReverse = b.transform.Find("CamReverse");
		ps.camTargPosFirstPerson = b.transform.Find("CamFirstPerson");
		ps.GroundLayerMask = GroundLayers;
		ps.timeArray.AddRange(new float[] { 300, 300, 360, 420, 480 });
		// Plane 0 gets a forwardForce of 700 and plane 3 gets 1000.
		ps.forwardForce = 700f + 100f * plane;
		// The dock object sits at the same local point as CamFirstPerson and carries the Camera
		// assigned to PlaneCamera.
		DockToCameraPoint dock = Add<DockToCameraPoint>(b, "PlaneCamera", 0, 0.8f, 0.5f);
		ps.PlaneCamera = dock.gameObject.AddComponent<Camera>();
		// The order is first person, wing, then tail.
		dock.DockPoints = new[] { ps.camTargPosFirstPerson, Child(b, "DockWing", 3, 1, -1).transform, Child(b, "DockTail", 0, 2, -6).transform };

		// The 3D cockpit panel: its managers on "Cockpit" (CockpitManager.Cockpit), gauges, lever, gear sticks, wipers, lights, switches, buttons.
		GameObject c = Child(root, "Cockpit");
		// The panel is a child of the root, next to Body rather than inside it.
		CockpitManager cm = c.AddComponent<CockpitManager>();
		cm.Cockpit = c;
		c.AddComponent<CockpitScaling>();
		c.AddComponent<DistanceFromDest>();
		cm.Altimeter_long = Child(c, "AltimeterLong");
		cm.Altimeter_short = Child(c, "AltimeterShort");
		cm.PFDInnerCircle = Child(c, "PFDInnerCircle");
		// Of the gauges, only PFDInnerCircle and LowFuelIndicator get a MeshRenderer; the others
		// are bare transforms.
		cm.PFDInnerCircle.AddComponent<MeshRenderer>();
		cm.TurnCoordinatorBall = Child(c, "TurnCoordinatorBall");
		cm.TurnCoordinatorPlane = Child(c, "TurnCoordinatorPlane");
		cm.FrontLiftNeedle = Child(c, "FrontLiftNeedle");
		cm.SpeedometerNeedle = Child(c, "SpeedometerNeedle");
		cm.FuelNeedle = Child(c, "FuelNeedle");
		cm.Compass = Child(c, "Compass");
		cm.LowFuelIndicator = Child(c, "LowFuelIndicator");
		cm.LowFuelIndicator.AddComponent<MeshRenderer>();
		Add<ArrowPointer>(c, "GPSArrow");

		// An orthographic camera with size 1 at z -5. Each of the three sticks below receives this
		// camera as its UI3DCamera.
		Camera ui = Add<Camera>(c, "UI3DCamera", 0, 0, -5);
		ui.orthographic = true;
		ui.orthographicSize = 1f;
		Lever_3DNGUI lever = Add<Lever_3DNGUI>(c, "Throttle", 0.6f, 0, 0);
		lever.UI3DCamera = ui;
		lever.LeverObject = Child(lever.gameObject, "Knob");
		GearStick_LandingGear3D landing = Add<GearStick_LandingGear3D>(c, "LandingGear", 0.3f, 0, 0);
		landing.UI3DCamera = ui;
		landing.LeverObject = Child(landing.gameObject, "Knob");
		GearStick_DrivingGear3D driving = Add<GearStick_DrivingGear3D>(c, "DrivingGear", 0.3f, -0.5f, 0);
		driving.UI3DCamera = ui;
		driving.LeverObject = Child(driving.gameObject, "Knob");
		// Each stick is scaled to 0.2×0.4×0.2 and given a Collider, so it has a box to be hit
		// through the UI camera.
		foreach (Component s in new Component[] { lever, landing, driving })
		{
			s.gameObject.layer = 5;
			s.transform.localScale = new Vector3(0.2f, 0.4f, 0.2f);
			s.gameObject.AddComponent<Collider>();
		}

		WindscreenWiperManager wipers = c.AddComponent<WindscreenWiperManager>();
		wipers.WindScreenWipers.Add(Child(c, "WiperL", -0.5f, 0.8f, 0));
		wipers.WindScreenWipers.Add(Child(c, "WiperR", 0.5f, 0.8f, 0));
		SetWindscreenWipers wiperSwitch = Add<SetWindscreenWipers>(c, "WiperSwitch", -0.6f, -0.5f, 0);
		wiperSwitch.WiperDial = Child(wiperSwitch.gameObject, "Dial");

		CockpitLightManager lights = c.AddComponent<CockpitLightManager>();
		// Each LightHandler is added to LightRefID at the same index as its name in
		// LightRefString. The two lists must stay parallel, and the same holds for the switch and
		// button lists below.
		foreach (string n in new[] { "coms", "door", "seatbelts", "batttemp", "firewarn", "engfire", "lowalt", "highalt" })
		{
			GameObject l = Child(c, "Light_" + n);
			l.AddComponent<MeshRenderer>();
			lights.LightRefID.Add(l.AddComponent<LightHandler>());
			lights.LightRefString.Add(n);
		}
		SwitchManager switches = c.AddComponent<SwitchManager>();
		foreach (string n in new[] { "door", "seatbelts", "chatterToggle" })
		{
			SwitchHandler s = Add<SwitchHandler>(c, "Switch_" + n);
			s.SwitchName = n;
			switches.SwitchRefID.Add(s);
			switches.SwitchRefString.Add(n);
		}
		ButtonManager buttons = c.AddComponent<ButtonManager>();
		foreach (string n in new[] { "EngineToggle", "Pause", "Help", "SwitchCam1", "SwitchCam2", "SwitchCam3", "coms" })
		{
			ButtonHandler h = Add<ButtonHandler>(c, "Button_" + n);
			h.ButtonName = n;
			buttons.ButtonRefID.Add(h);
			buttons.ButtonRefString.Add(n);
		}
		return root;
	}

	// Hoops along +z from the start (ids 0..count-1), then the goal with id count: a last hoop for arcade levels,
	// a landing zone on the ground for cockpit levels.
	static GameObject Level(int count, bool cockpit)
	{
		// The name combines mode and hoop count, for example "CockpitLevel3".
		GameObject root = Engine.NewPrefab((cockpit ? "CockpitLevel" : "ArcadeLevel") + count);
		LoopManager lm = root.AddComponent<LoopManager>();
		lm.mat_loop_enabled = new Material("loop_enabled");
		lm.mat_loop_disabled = new Material("loop_disabled");
		// The ground is 1 unit thick and centred at y -0.5, so its top face sits at y 0. The water
		// box at x -200 rises 0.1 above it.
		Box(root, "Ground", "Untagged", 0, new Vector3(0, -0.5f, 0), new Vector3(5000, 1, 20000));
		Box(root, "Water", "Water", 4, new Vector3(-200, -0.4f, 0), new Vector3(100, 1, 100));
		Box(root, "NoFlyZone", "OOBTrigger", 2, new Vector3(200, 50, 0), new Vector3(100, 100, 100));
		Box(root, "StartTrigger", "StartTrigger", 2, Vector3.zero, new Vector3(10, 10, 10)).AddComponent<StartTrigger>();
		// The start point is 1 unit up for arcade levels and 1.5 for cockpit levels.
		Child(root, "StartPoint", 0, cockpit ? 1.5f : 1f, 0).AddComponent<StartPoint>();

		// Arcade hoop i sits at z = 50(i + 1) and y = 8. Cockpit hoops use z = 300(i + 1) and y =
		// 40.
		float step = cockpit ? 300f : 50f, alt = cockpit ? 40f : 8f;
		// The loop runs count + 1 times. For an arcade level with count 2, it places Loop0 at z
		// 50, Loop1 at z 100 and the Goal (id 2) at z 150.
		for (int i = 0; i <= count; i++)
		{
			bool last = i == count, landing = last && cockpit;
			// The cockpit goal is a 60×20×400 landing box centred at y 5. With count 3 it sits at
			// z 1200.
			GameObject g = landing ? Box(root, "Destination", "LandingTrigger", 2, new Vector3(0, 5, step * (i + 1)), new Vector3(60, 20, 400))
				: Box(root, last ? "Goal" : "Loop" + i, "HoopTrigger", 2, new Vector3(0, alt, step * (i + 1)), new Vector3(8, 8, 2));
			LoopScript l = g.AddComponent<LoopScript>();
			l.id = i;
			l.isLast = last;
			l.isLanding = landing;
			if (last) g.AddComponent<LevelGoal>();
			// The landing zone gets no rings or distance label.
			if (landing) continue;
			l.innerRing = Child(g, "InnerRing");
			l.innerRing.AddComponent<MeshRenderer>();
			l.outerRing = Child(g, "OuterRing");
			l.outerRing.AddComponent<MeshRenderer>();
			// PlaneDistance reads Motorcycle_Controller.Instance once its hoop is current; hoop 0 is current before the aircraft exists.
			if (cockpit || i == 0) continue;
			// Arcade hoops from id 1 up to and including the goal get a distance text 1 unit above
			// their centre.
			GameObject d = Child(g, "Distance", 0, 1, 0);
			d.AddComponent<TextMesh>();
			d.AddComponent<PlaneDistance>();
		}
		return root;
	}
}
