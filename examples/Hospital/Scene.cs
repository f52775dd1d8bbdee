/*
 * Builds the playable hospital at run time. Build creates every scene root inactive through Root,
 * fills in the managers, audio, cameras and hospital, then activates the roots in the order they
 * were made, so creation order is also wake order. BuildCameras must run before BuildHospital
 * because each piece of furniture hands GameCamera to its FaceCamera. Furniture, Vehicle, the
 * elevator and the characters follow one pattern: a root with a box on an input layer, child
 * objects for effects and markers, and then a behaviour whose fields point at them. Locomotion
 * switches a character's animator between idle and walk.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DRAVATRO_Window;
using QuaneVex;

namespace HospitalStart
{
	// The hospital scene as the editor held it. The gameplay camera stands at (0,10,-2) looking +z, 35 degrees down,
	// under a rig turned -90 degrees (CameraManager clamps local angles around yaw 90). Floor 1 (y 0) spans z 4..10,
	// floor 2 (y 3.8) spans z 10..16, both x -9..9; the elevator at x -6.8, z 10 joins them.
	public static partial class HospitalScene
	{
		/// <summary>
		/// The floor heights are the slabs' top surfaces. Row1 (8) and Row2 (13.8) are the z of the
		/// furniture rows on floors 1 and 2, which leaves room toward the camera (lower z) for the
		/// spots each piece places up to 2.4 units in front of itself.
		/// </summary>
		public const float Floor1 = 0f, Floor2 = 3.8f, Row1 = 8f, Row2 = 13.8f;

		/// <summary>
		/// Filled by BuildCameras and read by Furniture for every FaceCamera, so it is null until
		/// BuildCameras has run.
		/// </summary>
		public static Camera GameCamera;
		/// <summary>
		/// Every root made by Root during one Build, in creation order; Build activates them in
		/// this same order.
		/// </summary>
		static List<GameObject> s_Roots;
		/// <summary>
		/// Parent for world-space markers that belong to no single object: the nurse wait spots and
		/// the elevator queues.
		/// </summary>
		static Transform s_Markers;

		// The pooled, window and minigame prefabs, registered once: they outlive scene loads.
		public static void RegisterPrefabs()
		{
			BuildPooled();
			WindowViews.RegisterAll();
			MinigameViews.RegisterAll();
		}

		public static void Build()
		{
			// A fresh list on each Build, so roots from an earlier Build are not activated again.
			s_Roots = new List<GameObject>();
			BuildManagers();
			BuildAudio();
			// Must precede BuildHospital, because Furniture reads GameCamera when it fills each
			// FaceCamera.
			BuildCameras();
			BuildHospital();
			// Activating only at this point means no component wakes while its fields are still
			// empty. Awake runs as each root turns active, so the order of the Manager and Root
			// calls above decides the order in which the managers wake.
			foreach (GameObject go in s_Roots)
				go.SetActive(true);
			// the scene opens on the splash
			WindowsManager.Instance.PushWindow(WindowID.ID.StartWindow);
		}

		// A scene root, kept inactive until the whole scene is filled in.
		static GameObject Root(string name, Vector3 position = default(Vector3))
		{
			// Deactivated before any component is added, so the later Kit.Add calls wake nothing
			// until Build activates the root.
			GameObject go = Kit.Obj(name, null, position);
			go.SetActive(false);
			s_Roots.Add(go);
			return go;
		}

		static T Manager<T>() where T : Component
		{
			// Each manager gets its own root named after its type, such as WindowsManager, and
			// takes its place in the wake order at the point where Manager is called.
			return Kit.Add<T>(Root(typeof(T).Name));
		}

		// A marker in world space, turned to look at 'lookAt' when given.
		static Transform Spot(string name, Transform parent, Vector3 position, Vector3? lookAt = null)
		{
			// Position and rotation are set in world space after parenting, so callers pass
			// absolute coordinates even when the parent is a moved piece of furniture.
			Transform t = Kit.Obj(name, parent).transform;
			t.position = position;
			if (lookAt.HasValue)
				t.rotation = Quaternion.LookRotation(lookAt.Value - position);
			return t;
		}

		// A looping legacy animation (spinning lights, rotors, blinking arrows) starting at a random frame.
		static void Spinner(string name, Transform parent, Vector3 local, string clip)
		{
			GameObject go = Kit.Obj(name, parent, local);
			AnimationClip c = Kit.Clip(clip, 1f);
			c.wrapMode = WrapMode.Loop;
			// The clip loops, and AnimationRandomStart is given a speed range of 0.8 to 1.2.
			Kit.Add<Animation>(go).clip = c;
			AnimationRandomStart random = Kit.Add<AnimationRandomStart>(go);
			random.m_MinSpeed = 0.8f;
			random.m_MaxSpeed = 1.2f;
		}

		static void BuildManagers()
		{
			// SaveGameManager first: ProgressionManager registers with it when it wakes up
			Manager<SaveGameManager>();
			Manager<ProgressionManager>();
			Manager<LocalizationManager>();
			Manager<PoolManager>();
			// the canvas: its children are laid out in screen pixels, seen by the HUD camera 10 units high
			WindowsManager windows = Manager<WindowsManager>();
			// The offset is half the 1024x768 canvas in world units: 512*10/768 ≈ 6.667 to the
			// left and 5 down. Canvas pixel (0,0) therefore lands at (-6.667,-5) and pixel
			// (1024,768) at (6.667,5), which is exactly the HUD camera's 10-unit-high view at a
			// 4:3 aspect.
			windows.transform.position = new Vector3(-512f * 10f / 768f, -5f, 0f);
			windows.transform.localScale = Vector3.one * (10f / 768f);
			// The EventSystem dispatches the pointer events that reach the UI buttons and the door
			// handles' EventTriggers.
			Manager<EventSystem>();
			Manager<DebugLog>();
		}

		static void BuildCameras()
		{
			GameObject hud = Root("HUDCamera", new Vector3(0f, 0f, -10f));
			// Tagged MainCamera, so Camera.main returns this HUD camera; the 3D camera is handed
			// out through GameCamera and the fields set below.
			hud.tag = "MainCamera";
			Camera hudCam = Kit.Add<Camera>(hud);
			hudCam.orthographic = true;
			// A half-height of 5 makes the view 10 units tall, which matches the canvas scale set
			// in BuildManagers.
			hudCam.orthographicSize = 5f;

			GameObject rig = Root("CameraRig");
			// The rig is turned to yaw -90 and the camera below is given a world yaw of 0, so its
			// local yaw relative to the rig comes out as +90.
			rig.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
			GameObject cam = Kit.Obj("GameplayCamera", rig.transform);
			cam.transform.position = new Vector3(0f, 10f, -2f);
			// The world rotation is set after parenting, so it ignores the rig. The direction
			// (0,-10,14) drops 10 units over 14 forward, atan(10/14) ≈ 35.5 degrees down, and aims
			// from (0,10,-2) at the floor point (0,0,12).
			cam.transform.rotation = Quaternion.LookRotation(new Vector3(0f, -10f, 14f));
			GameCamera = Kit.Add<Camera>(cam);
			GameCamera.fieldOfView = 50f;
			// PhysicsRaycaster lets the EventSystem hit colliders seen through this camera, which
			// is how the door handles' EventTriggers receive pointer events.
			Kit.Add<PhysicsRaycaster>(cam);
			CameraManager manager = Kit.Add<CameraManager>(cam);
			manager.mListenerZoom = Kit.Obj("ListenerZoom", cam.transform).transform;

			// Created inside BuildCameras, so GameplayManager and InputManager wake right after
			// the rig and before any hospital object.
			GameplayManager gameplay = Manager<GameplayManager>();
			gameplay.m_GameplayCam = GameCamera;
			gameplay.mTutoriaPage = HelpPopup.TutoSection.None;
			Manager<InputManager>().m_DetectionCamera = GameCamera;

			PathRenderer path = Manager<PathRenderer>();
			path.m_Line = Kit.Add<LineRenderer>(path.gameObject);
			path.m_Line.SetWidth(0.15f, 0.15f);
			path.m_Line.material = new Material(Shader.Find("Unlit/Color"));
		}

		static void BuildHospital()
		{
			// The Markers root must exist before the nurse spots and the elevator queues are
			// parented to it further down.
			s_Markers = Root("Markers").transform;

			// Slab takes the top surface, so floor 1's 0.2-thick box spans y -0.2 to 0 and
			// characters stand at y 0. The floors go on the floor layer and the planter on the
			// obstacle layer.
			Slab("Floor1", new Vector3(0f, Floor1, 7f), new Vector3(18f, 0.2f, 6f), InputManager.s_FloorLayer);
			Slab("Floor2", new Vector3(0f, Floor2, 13f), new Vector3(18f, 0.2f, 6f), InputManager.s_FloorLayer);
			// The planter's top is at 0.9 and its 0.8 box hangs below that, so it spans y 0.1 to
			// 0.9 near the front of floor 1 at z 5.
			Slab("Planter", new Vector3(-3.1f, Floor1 + 0.9f, 5f), new Vector3(0.8f, 0.8f, 0.8f), InputManager.s_ObstacleLayer);

			// The int after the type is stored as mPatientCountActivator. It is 0 for the
			// reception, bed and bathroom on floor 1 and rises to 8 for the helicopter on floor 2.
			Furniture<FurnitureBehavior>("Reception", FurnitureBehavior.FurnitureType.Reception, 0, new Vector3(-4.4f, Floor1, Row1), new Vector3(1.6f, 1f, 1.2f));
			Furniture<FurnitureBehavior>("Bed", FurnitureBehavior.FurnitureType.Bed, 0, new Vector3(-1.6f, Floor1, Row1), new Vector3(1.6f, 1f, 1.2f));
			Furniture<FurnitureBehavior>("BabyBed", FurnitureBehavior.FurnitureType.BabyBed, 1, new Vector3(1.2f, Floor1, Row1), new Vector3(1.6f, 1f, 1.2f));
			BuildBathroom();
			Vehicle("Ambulance", FurnitureBehavior.FurnitureType.Ambulance, EmergencyManager.VehicleType.Ambulance, 3, new Vector3(6.6f, Floor1, Row1), new Vector3(2.4f, 1.8f, 1.4f));
			Furniture<FurnitureBehavior>("GrowUp", FurnitureBehavior.FurnitureType.GrowUp, 4, new Vector3(-3.8f, Floor2, Row2), new Vector3(1.6f, 1f, 1.2f));
			Furniture<FurnitureBehavior>("Wheelchair", FurnitureBehavior.FurnitureType.Wheelchair, 5, new Vector3(-1f, Floor2, Row2), new Vector3(1.6f, 1f, 1.2f));
			Furniture<FurnitureBehavior>("Surgery", FurnitureBehavior.FurnitureType.Surgery, 6, new Vector3(1.8f, Floor2, Row2), new Vector3(1.6f, 1f, 1.2f));
			Furniture<FurnitureBehavior>("xRay", FurnitureBehavior.FurnitureType.xRay, 7, new Vector3(4.6f, Floor2, Row2), new Vector3(1.6f, 1f, 1.2f));
			Vehicle("Helicopter", FurnitureBehavior.FurnitureType.Helicopter, EmergencyManager.VehicleType.Helicopter, 8, new Vector3(7.4f, Floor2, Row2), new Vector3(2.4f, 1.6f, 1.6f));

			BuildElevator();
			Character("Doctor", CharacterBehavior.CharTypes.Doctor, 0, new Vector3(-0.6f, Floor1, 5.4f));
			// Only the nurse gets a wait-position offset, 0.3 along x.
			Character("Nurse", CharacterBehavior.CharTypes.Nurse, 2, new Vector3(2.6f, Floor1, 5.6f)).m_NurseWaitPos_modifier = new Vector3(0.3f, 0f, 0f);

			// the managers come after what they manage, so the whole hospital has started before their first Update
			HospitalManager hospital = Manager<HospitalManager>();
			hospital.mCharacterList = new List<CharacterBehavior>();
			hospital.mFurnitureList = new List<FurnitureBehavior>();
			Manager<PatientManager>();
			EmergencyManager emergency = Manager<EmergencyManager>();
			emergency.mEmergencyVehicle = new List<EmergencyVehicle>();
			emergency.mPatientCountActivator = 3;
			NurseManager nurses = Manager<NurseManager>();
			nurses.mNurseList = new List<CharacterBehavior>();
			// The wait spots are absolute world positions: (2.2,0,5.2) near the front of floor 1
			// and (0.4,3.8,11.4) near the front of floor 2.
			nurses.mNurseWaitSpot_1 = Spot("NurseWaitSpot1", s_Markers, new Vector3(2.2f, Floor1, 5.2f));
			nurses.mNurseWaitSpot_2 = Spot("NurseWaitSpot2", s_Markers, new Vector3(0.4f, Floor2, 11.4f));
		}

		static GameObject Slab(string name, Vector3 top, Vector3 size, int layer)
		{
			GameObject go = Root(name, top);
			// The box is shifted down by half its height so that 'top' is its upper face, the
			// opposite of Furniture, which shifts up so the piece stands on its position.
			Kit.Box(go, size, layer).center = new Vector3(0f, -size.y / 2f, 0f);
			Kit.Add<MeshRenderer>(go);
			return go;
		}

		// One piece of furniture facing the camera (-z): the doctor comes to its target, treats from its anchor,
		// the nurse stands at the nurse spot, both leave to the clear spot.
		static T Furniture<T>(string name, FurnitureBehavior.FurnitureType type, int unlock, Vector3 position, Vector3 size) where T : FurnitureBehavior
		{
			GameObject go = Root(name, position);
			Transform t = go.transform;
			// Lifted by half the height so the box stands on the floor at 'position'; for the
			// 1-tall bed it spans y 0 to 1.
			Kit.Box(go, size, InputManager.s_InteractiveLayer).center = new Vector3(0f, size.y / 2f, 0f);
			Kit.Add<MeshRenderer>(go);

			GameObject patient = Kit.Obj("Patient", t, new Vector3(0f, 0.6f, 0f));
			Kit.Add<Animator>(patient);

			GameObject spawn = Kit.Obj("fxSpawn", t, new Vector3(0f, 0.5f, 0f));
			RandomRotation rotation = Kit.Add<RandomRotation>(spawn);
			rotation.m_RotationRange = 180f;
			rotation.m_RandomRotY = true;

			// Half a unit above the box's top: y 1.5 for a 1-tall bed and 2.7 for the 2.2-tall
			// bathroom.
			GameObject success = Kit.Obj("fxSuccess", t, new Vector3(0f, size.y + 0.5f, 0f));
			Kit.Add<Animator>(success).AddClip("fxPatientHealed", Kit.Clip("fxPatientHealed", 2f, 0f, "LookAtCamera"));
			Kit.Add<fxSuccessController>(success);
			FaceCamera face = Kit.Add<FaceCamera>(success);
			// Reads GameCamera, so BuildCameras must already have run.
			face.m_Camera = GameCamera;
			face.m_GameObjects = new GameObject[0];

			GameObject activePath = Kit.Obj("fxActivePath", t, new Vector3(0f, 0.05f, -1f));
			RenderQueueModifier queue = Kit.Add<RenderQueueModifier>(activePath);
			RenderQueueModifier.RenderersList list = new RenderQueueModifier.RenderersList();
			// Queue 3100 is past the 3000 transparent queue, so the path marker draws after
			// ordinary transparent geometry.
			list.m_Value = 3100;
			list.m_Renderers = new Renderer[] { Kit.Add<MeshRenderer>(activePath) };
			queue.m_RenderersLists = new RenderQueueModifier.RenderersList[] { list };

			T furniture = Kit.Add<T>(go);
			furniture.mFurnitureType = type;
			furniture.mPatientCountActivator = unlock;
			furniture.mPatient = patient;
			furniture.fx_Spawn = spawn;
			furniture.fx_Success_go = success;
			furniture.fx_ActivePath = activePath;
			// size.y - 1 gives zero for the 1-tall pieces, 0.8 for the ambulance (1.8) and 1.2 for
			// the bathroom (2.2).
			furniture.m_NeedBubble_Offest = new Vector3(0f, size.y - 1f, 0f);
			// The anchor and nurse spots both face this point, just in front of the furniture's
			// centre.
			Vector3 middle = position + new Vector3(0f, 0f, -0.2f);
			// The spots are world positions in front of the piece, toward -z. For the bed at
			// (-1.6,0,8): target (-1.6,0,6.5); anchor (-2.3,0,7.1) and nurse spot (-0.9,0,7.1),
			// both facing (-1.6,0,7.8); clear spot (-1.6,0,5.6), still inside floor 1.
			furniture.m_TargetPos = Spot("TargetPos", t, position + new Vector3(0f, 0f, -1.5f));
			furniture.m_AnchorPos = Spot("AnchorPos", t, position + new Vector3(-0.7f, 0f, -0.9f), middle);
			furniture.m_NursePos = Spot("NursePos", t, position + new Vector3(0.7f, 0f, -0.9f), middle);
			furniture.mClearPos = Spot("ClearPos", t, position + new Vector3(0f, 0f, -2.4f));
			return furniture;
		}

		// A door whose handle is dragged to the left to open it (EventTrigger on its collider, seen by the PhysicsRaycaster).
		static GameObject DoorHandle(Transform parent, Vector3 local, UnityEngine.Events.UnityAction start, UnityEngine.Events.UnityAction stop)
		{
			GameObject handle = Kit.Obj("Door", parent, local);
			// Layer 0, the default layer, not the interactive layer used by the furniture's own
			// box.
			Kit.Box(handle, new Vector3(0.5f, 0.9f, 0.2f), 0);
			Kit.On(handle, EventTriggerType.PointerDown, start);
			Kit.On(handle, EventTriggerType.PointerUp, stop);
			return handle;
		}

		static void BuildBathroom()
		{
			Bathroom bathroom = Furniture<Bathroom>("Bathroom", FurnitureBehavior.FurnitureType.Washroom, 0, new Vector3(3.9f, Floor1, Row1), new Vector3(1.8f, 2.2f, 1.4f));
			// The bathroom is 1.4 deep, so its front face is at local z -0.7; the handle at -0.85
			// sits 0.15 in front of that face, 1.1 up.
			GameObject door = DoorHandle(bathroom.transform, new Vector3(0.4f, 1.1f, -0.85f), bathroom.StartDragDoor, bathroom.StopDragDoor);
			bathroom.oDoorAnim = Kit.Add<Animator>(door);
			bathroom.oDoorAnim.AddClip("Take 001", Kit.Clip("Take 001", 1f));
			bathroom.mTutoHand = Kit.Obj("TutoHand", bathroom.transform, new Vector3(0f, 1.5f, -1f));
		}

		static void Vehicle(string name, FurnitureBehavior.FurnitureType type, EmergencyManager.VehicleType kind, int unlock, Vector3 position, Vector3 size)
		{
			EmergencyVehicle vehicle = Furniture<EmergencyVehicle>(name, type, unlock, position, size);
			Transform t = vehicle.transform;
			vehicle.m_VehicleType = kind;
			vehicle.oAnim = Kit.Add<Animator>(vehicle.gameObject);
			// Same rule as the bathroom door: 0.4 in from the left edge and 0.15 in front of the
			// face. Ambulance (2.4 by 1.4): (-0.8,0.9,-0.85). Helicopter (2.4 by 1.6):
			// (-0.8,0.9,-0.95).
			DoorHandle(t, new Vector3(-size.x / 2f + 0.4f, 0.9f, -size.z / 2f - 0.15f), vehicle.StartDragDoor, vehicle.StopDragDoor);
			vehicle.mTutoHand = Kit.Obj("TutoHand", t, new Vector3(0f, size.y + 0.5f, -1f));
			GameObject gyro = Kit.Obj("fxGyro", t, new Vector3(0f, size.y, 0f));
			Spinner("Light", gyro.transform, Vector3.zero, "GyroSpin");
			vehicle.mFxGyro = gyro;
			// Only the helicopter gets a rotor, placed 0.2 above its gyro light.
			if (kind == EmergencyManager.VehicleType.Helicopter)
				Spinner("Rotor", t, new Vector3(0f, size.y + 0.2f, 0f), "RotorSpin");
		}

		static void BuildElevator()
		{
			// The base is at y 0.02, just above floor 1's surface, on the z 10 line where the two
			// floors meet.
			GameObject go = Root("Elevator", new Vector3(-6.8f, 0.02f, 10f));
			Transform t = go.transform;
			// On InputManager's elevator layer. The box is lifted 1.1, so its 2.2 height spans y
			// 0.02 to 2.22 and its depth spans z 9.3 to 10.7.
			Kit.Box(go, new Vector3(1.4f, 2.2f, 1.4f), InputManager.s_Elevator).center = new Vector3(0f, 1.1f, 0f);
			Kit.Add<MeshRenderer>(go);
			GameObject up = Kit.Obj("ArrowUp", t, new Vector3(0f, 2.6f, -0.7f));
			GameObject down = Kit.Obj("ArrowDown", t, new Vector3(0f, 2.3f, -0.7f));
			Spinner("Blink", up.transform, Vector3.zero, "ArrowBlink");
			Spinner("Blink", down.transform, Vector3.zero, "ArrowBlink");

			ElevatorBehavior elevator = Kit.Add<ElevatorBehavior>(go);
			elevator.mArrowUp = up;
			elevator.mArrowDown = down;
			elevator.oUserDestination = new List<Transform>();
			// Four rider slots in a 2x2 grid, 0.3 from the centre: User0 (-0.3,-0.3), User1
			// (0.3,-0.3), User2 (-0.3,0.3), User3 (0.3,0.3).
			for (int i = 0; i < 4; i++)
				elevator.oUserDestination.Add(Kit.Obj("User" + i, t, new Vector3(i % 2 == 0 ? -0.3f : 0.3f, 0f, i < 2 ? -0.3f : 0.3f)).transform);
			elevator.oExitNode = Kit.Obj("Exit", t, new Vector3(0.9f, 0f, 0f)).transform;
			// the queues: floor 1 toward the front, floor 2 toward the back
			elevator._BoardStation = new ElevatorBehavior.BoardStation[2];
			// Station index 0 is floor 1 and index 1 is floor 2. Each has five world spots 0.8
			// apart along x -6.8.
			for (int floor = 0; floor < 2; floor++)
			{
				ElevatorBehavior.BoardStation station = new ElevatorBehavior.BoardStation();
				station.WaitingList = new List<CharacterBehavior>();
				station.oWaitingDestination = new List<Transform>();
				for (int i = 0; i < 5; i++)
				{
					// The floor 1 queue runs toward the camera at y 0: z 8.7, 7.9, 7.1, 6.3, 5.5.
					// The floor 2 queue runs back at y 3.8: z 11.3 to 14.5. Both start 0.6 from
					// the elevator box (z 9.3 to 10.7).
					Vector3 spot = floor == 0 ? new Vector3(-6.8f, Floor1, 8.7f - 0.8f * i) : new Vector3(-6.8f, Floor2, 11.3f + 0.8f * i);
					station.oWaitingDestination.Add(Spot("ElevatorWait" + (floor + 1) + "_" + i, s_Markers, spot));
				}
				elevator._BoardStation[floor] = station;
			}
		}

		static CharacterBehavior Character(string name, CharacterBehavior.CharTypes type, int unlock, Vector3 position)
		{
			GameObject go = Root(name, position);
			// Yaw 180 turns the character to face -z, toward the camera.
			go.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
			// The box is 1.8 tall and lifted 0.9, so it stands on the floor.
			Kit.Box(go, new Vector3(0.8f, 1.8f, 0.8f), InputManager.s_PlayerLayer).center = new Vector3(0f, 0.9f, 0f);
			Kit.Add<Rigidbody>(go);
			Kit.Add<NavMeshAgent>(go);
			Animator animator = Kit.Add<Animator>(go);
			AnimationClip idle = Kit.Clip("Idle", 2f);
			idle.wrapMode = WrapMode.Loop;
			// A 0.8 s looping walk with PlayFootStep at 0.2 s and 0.6 s, which gives two steps per
			// cycle.
			AnimationClip walk = Kit.Clip("Walk", 0.8f, 0.2f, "PlayFootStep", 0.6f, "PlayFootStep");
			walk.wrapMode = WrapMode.Loop;
			animator.AddClip("Idle", idle);
			animator.AddClip("Walk", walk);
			Kit.Add<FootstepDetector>(go);
			Kit.Add<Locomotion>(go);

			CharacterBehavior character = Kit.Add<CharacterBehavior>(go);
			character.mTypes = type;
			character.mPatientCountActivator = unlock;
			character.m_PlayerAnimator = animator;
			character.fx_ActivePath = Kit.Obj("fxActivePath", go.transform, new Vector3(0f, 0.05f, 0f));
			character.fx_DestinationPath = Kit.Obj(name + "Destination", go.transform);
			return character;
		}
	}

	// The characters' animator controller: the walk cycle (with its footstep events) plays while "Speed" is up.
	public class Locomotion : MonoBehaviour
	{
		Animator m_Animator;

		void Awake()
		{
			// The Animator is added before Locomotion on the same inactive root, so it is present
			// when this Awake runs at activation.
			m_Animator = GetComponent<Animator>();
			m_Animator.Play("Idle");
		}

		void LateUpdate()
		{
			// Only the "Speed" parameter is read, and anything at or below 0.1 counts as idle.
			bool walking = m_Animator.GetFloat("Speed") > 0.1f;
			// Play is called only when the wanted state differs from the current layer-0 state, so
			// each change causes one switch rather than one per frame.
			if (walking != m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Walk"))
				m_Animator.Play(walking ? "Walk" : "Idle");
		}
	}
}
