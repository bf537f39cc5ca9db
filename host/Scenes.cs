// The scene builders: what each scene file of the game would hold, made in code. Objects are named and
// nested as the scripts find them; art is blank (sprites name only what the scripts ask for).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		public const string firstScene = "SplashScreen";
		const string NewsHost = "www.news-host.example";

		/// <summary>Objects whose showing and hiding the host prints.</summary>
		public static HashSet<GameObject> dialogs = new HashSet<GameObject>();

		/// <summary>Registers every scene the game loads, and the host's settings.</summary>
		public static void Setup()
		{
			string data = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
			if (!string.IsNullOrEmpty(data))
				Engine.persistentDataPath = data;
			Directory.CreateDirectory(Engine.persistentDataPath);
			GooglePlayConnection.servicesOutdated = Environment.GetEnvironmentVariable("GOOGLE_PLAY_SERVICES") == "outdated";
			Engine.wwwHosts[NewsHost] = Path.Combine(AppContext.BaseDirectory, "news-host");
			Engine.activeChanged -= PrintDialog;
			Engine.activeChanged += PrintDialog;
			Engine.RegisterScene(firstScene, BuildSplash);
			Engine.RegisterScene("MainMenuScene", BuildMainMenu);
			Engine.RegisterScene("HelpMenuScene", BuildHelp);
			Engine.RegisterScene("LoadingScreenScene", BuildLoadingScreen);
			Engine.RegisterScene("LevelSelectScene", BuildLevelSelect);
			foreach (string name in GameSceneNames)
				Engine.RegisterScene(name, BuildGameScene);
		}

		public static readonly string[] GameSceneNames = {
			"GameScene_1_Graveyard", "GameScene_2_Mars", "GameScene_3_Ocean", "GameScene_4_JP",
			"GameScene_5_VDay", "GameScene_6_Patty", "GameScene_7_Easter", "GameScene_8_July",
			"GameScene_9_Halloween", "GameScene_10_Thanksgiving", "GameScene_11_XMas", "GameScene_12_Robots" };

		static void PrintDialog(GameObject go, bool active)
		{
			if (dialogs.Contains(go))
				Engine.Print((active ? "open: " : "close: ") + go.name);
		}

		// ---- helpers shared by the builders ----

		public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
				go.transform.parent = parent.transform;
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		public static T Add<T>(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) where T : Component
		{
			return Obj(name, parent, x, y, z).AddComponent<T>();
		}

		/// <summary>A hidden object the host prints as it opens and closes.</summary>
		public static GameObject Dialog(string name, GameObject parent = null, float z = -1)
		{
			GameObject go = Obj(name, parent, 0, 0, z);
			go.SetActive(false);
			dialogs.Add(go);
			return go;
		}

		/// <summary>A button on layer 13 that sends releaseMessage to target when tapped.</summary>
		public static rui_instantbutton3 Button(string name, GameObject parent, float x, float y, GameObject target, string releaseMessage, string pressMessage = "")
		{
			GameObject go = Obj(name, parent, x, y, -0.5f);
			go.layer = 13;
			go.transform.localScale = new Vector3(0.2f, 0.2f, 1);
			rui_instantbutton3 button = go.AddComponent<rui_instantbutton3>();
			button.targetObject = target;
			button.releaseMessageName = releaseMessage;
			button.pressMessageName = pressMessage;
			button.buttonPressedSound = Clip("button_down");
			button.buttonReleasedSound = Clip("button_up");
			return button;
		}

		public static tk2dTextMesh Text(string name, GameObject parent = null, float x = 0, float y = 0)
		{
			return Add<tk2dTextMesh>(name, parent, x, y);
		}

		public static tk2dSprite Sprite(string name, GameObject parent = null, float x = 0, float y = 0, params string[] spriteNames)
		{
			tk2dSprite sprite = Add<tk2dSprite>(name, parent, x, y);
			sprite.Collection = Collection(spriteNames);
			return sprite;
		}

		public static tk2dSpriteCollectionData Collection(params string[] spriteNames)
		{
			tk2dSpriteCollectionData data = Add<tk2dSpriteCollectionData>("collection");
			Engine.MakePrefab(data.gameObject);
			data.spriteNames = spriteNames;
			return data;
		}

		static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

		/// <summary>A blank sound of one second.</summary>
		public static AudioClip Clip(string name)
		{
			AudioClip clip;
			if (!clips.TryGetValue(name, out clip))
			{
				clip = new AudioClip();
				clip.name = name;
				clips[name] = clip;
			}
			return clip;
		}

		/// <summary>An object kept out of the scene that Instantiate copies.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			Engine.MakePrefab(go);
			return go;
		}

		/// <summary>The main camera (orthographic) with the InputManager that routes touches.</summary>
		public static Camera MainCamera(float orthographicSize)
		{
			GameObject go = Obj("Main Camera", null, 0, 0, -10);
			go.tag = "MainCamera";
			Camera cam = go.AddComponent<Camera>();
			cam.orthographicSize = orthographicSize;
			go.AddComponent<InputManager>();
			return cam;
		}
	}
}
