using System;
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the scene that the engine would load, runs its frames, and sends the
/// physics messages that the engine would when tops meet or leave the arena.
/// </summary>
public class ArenaScene
{
    public const float arenaRadius = 30f;

    public GameObject ground;

    public GameObject outZone;

    public GameObject crown;

    readonly HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();

    public static ArenaScene Build(GameManager.GameMode mode)
    {
        Engine.NewScene();
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);

        GameObject managers = new GameObject("Managers");
        managers.AddComponent<ProgressManager>();
        RemoteManager remote = managers.AddComponent<RemoteManager>();
        SettingsManager settings = managers.AddComponent<SettingsManager>();
        GameManager game = managers.AddComponent<GameManager>();
        PlayersManager players = managers.AddComponent<PlayersManager>();
        MenuManager menu = managers.AddComponent<MenuManager>();
        managers.AddComponent<TournamentManager>();
        managers.AddComponent<AdsManager>();
        managers.AddComponent<DataManager>();

        // The remote-config values.
        remote.difficultyPercentages.AddRange(new[] { "40,20,20,20", "10,40,40,10" });
        remote.arenaPartsPercentages = "70,30";
        remote.promoRatioList = "50,25,25";
        settings.oponnentCount = 5;
        settings.useRevive = true;
        settings.SetRemoteParameters(false, true, false, 1.5f, 1.5f, 0, true, true);

        game.gameMode = mode;
        game.playerName = "You";
        game.spinnerPrefab = Top(prefabs);
        game.plusOne = Child(prefabs, "PlusOne");
        game.plusOne.AddComponent<Text>();
        for (int i = 0; i <= settings.oponnentCount; i++)
        {
            float angle = 2 * MathF.PI * i / (settings.oponnentCount + 1);
            GameObject point = new GameObject("Spawn " + i);
            point.transform.position = new Vector3(MathF.Sin(angle) * 20f, 0, -MathF.Cos(angle) * 20f);
            game.spawnPoints.Add(point.transform);
            game.colors.Add(new Color(i % 2, i / 2 % 2, i / 4 % 2));
        }

        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        GameObject vCam = new GameObject("Virtual Camera");
        game.vCam = vCam.AddComponent<CinemachineVirtualCamera>();
        vCam.AddComponent<CinemachineFramingTransposer>().m_CameraDistance = 39.93f;

        players.rageNuke = Effect(prefabs, "RageNuke");
        players.rageFireTrail = Effect(prefabs, "RageFireTrail");

        menu.inGameCanvas = new GameObject("InGameCanvas");
        menu.joyHolder = Child(menu.inGameCanvas, "Joystick");
        menu.joyHolder.SetActive(false);
        menu.joyMid = Child(menu.joyHolder, "JoystickKnob");
        menu.rageFiller = Child(menu.inGameCanvas, "RageFiller").AddComponent<Image>();
        menu.rageAnimation = Child(menu.inGameCanvas, "RageAnimation");
        menu.rageAnimation.SetActive(false);
        menu.playerDiesCanvas = new GameObject("PlayerDiesCanvas");
        menu.playerDiesCanvas.SetActive(false);
        menu.killerText = Child(menu.playerDiesCanvas, "Killer").AddComponent<Text>();
        menu.rankText = Child(menu.playerDiesCanvas, "Rank").AddComponent<Text>();
        menu.reviveCanvas = new GameObject("ReviveCanvas");
        menu.reviveCanvas.SetActive(false);
        menu.reviveKillerText = Child(menu.reviveCanvas, "Killer").AddComponent<Text>();
        menu.reviveRankText = Child(menu.reviveCanvas, "Rank").AddComponent<Text>();
        menu.freeRevive = Child(menu.reviveCanvas, "FreeReviveButton");

        GameObject arena = new GameObject("Arena");
        arena.AddComponent<Arena>().crownPosition = Child(arena, "CrownPosition").transform;
        GameObject hill = new GameObject("Hill");
        hill.AddComponent<Hill>().top = Child(hill, "HillTop").transform;

        ArenaScene scene = new ArenaScene();
        scene.crown = new GameObject("Crown");
        scene.crown.AddComponent<Crown>();
        scene.crown.AddComponent<SphereCollider>().isTrigger = true;
        scene.crown.transform.position = Arena.current.crownPosition.position;
        scene.ground = new GameObject("Ground") { tag = "ground" };
        scene.ground.AddComponent<Collider>();
        scene.outZone = new GameObject("Out") { tag = "out" };
        scene.outZone.AddComponent<Collider>().isTrigger = true;
        return scene;
    }

    /// <summary>
    /// A top: name label, parts, trail, rigidbody and collider.
    /// </summary>
    static GameObject Top(GameObject prefabs)
    {
        GameObject top = Child(prefabs, "Spinner");
        Spinner spinner = top.AddComponent<Spinner>();
        top.AddComponent<Rigidbody>();
        top.AddComponent<SphereCollider>().radius = 1f;
        top.AddComponent<TrailRenderer>();
        spinner.speed = 10f;
        spinner.speedMultipier = 1f;

        GameObject body = Child(top, "Body");
        spinner.spinner = body.transform;
        spinner.spinnerRoot = body.AddComponent<SpinnerRoot>();
        spinner.spinnerRoot.colorChange = true;
        for (int i = 0; i < 3; i++)
        {
            GameObject part = Child(body, "Part " + i);
            part.transform.position = new Vector3(i - 1, 0.5f, 0);
            part.AddComponent<MeshRenderer>();
            Rigidbody rb = part.AddComponent<Rigidbody>();
            rb.isKinematic = true;
            spinner.spinnerRoot.parts.Add(rb);
        }

        GameObject label = Child(top, "Name");
        spinner.nameHolder = label.AddComponent<TextMesh>();
        label.AddComponent<MeshRenderer>();
        spinner.particleBody = Child(top, "BodyParticle");
        spinner.particleFloor = Child(top, "FloorParticle");
        spinner.particleSpin = Child(top, "SpinParticle");
        spinner.particleMenu = Child(top, "MenuParticle");
        spinner.crownRoot = Child(top, "CrownRoot").transform;
        spinner.particleBurst = Child(prefabs, "Burst");
        spinner.particleBurst.AddComponent<ParticleSystem>();
        return top;
    }

    static GameObject Effect(GameObject prefabs, string name)
    {
        GameObject effect = Child(prefabs, name);
        effect.AddComponent<RageParticle>().mainParticle = effect.AddComponent<ParticleSystem>();
        effect.AddComponent<MeshRenderer>();
        return effect;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>
    /// Runs one engine frame, then tells tops that have just met, the crown in Crown mode when a
    /// top has just touched it, and tops that have left the arena: they leave the out trigger and,
    /// unless that broke them, land on the ground.
    /// </summary>
    public void Step()
    {
        Engine.Frame(0.02f);
        List<GameObject> tops = Singleton<PlayersManager>.Instance.players.ToList();
        for (int i = 0; i < tops.Count; i++)
        {
            for (int j = i + 1; j < tops.Count; j++)
            {
                if (Meet(tops[i], tops[j]))
                {
                    Collide(tops[i], tops[j]);
                }
            }
        }
        foreach (GameObject top in tops)
        {
            if (Singleton<GameManager>.Instance.gameMode == GameManager.GameMode.Crown && Meet(top, crown))
            {
                crown.SendMessage("OnTriggerEnter", top.GetComponent<Collider>());
            }
        }
        foreach (GameObject top in tops.Where(t => !t.GetComponent<Spinner>().isBroken && Flat(t.transform.position).magnitude > arenaRadius))
        {
            top.SendMessage("OnTriggerExit", outZone.GetComponent<Collider>());
            if (!top.GetComponent<Spinner>().isBroken)
            {
                top.SendMessage("OnCollisionEnter", Land(top));
            }
        }
    }

    /// <summary>
    /// True when a and b touch now and did not at the step before.
    /// </summary>
    bool Meet(GameObject a, GameObject b)
    {
        if (Flat(a.transform.position - b.transform.position).magnitude < Radius(a) + Radius(b))
        {
            return touching.Add((a, b));
        }
        touching.Remove((a, b));
        return false;
    }

    public Collision Land(GameObject top)
    {
        ContactPoint contact = new ContactPoint { point = top.transform.position, normal = new Vector3(0, 1, 0) };
        return new Collision { gameObject = ground, contacts = new[] { contact } };
    }

    /// <summary>
    /// Sends each of the two tops its side of their collision, as the engine does.
    /// </summary>
    public static void Collide(GameObject a, GameObject b)
    {
        a.SendMessage("OnCollisionEnter", Hit(a, b));
        b.SendMessage("OnCollisionEnter", Hit(b, a));
    }

    /// <summary>
    /// The collision as self sees it: the normal points from other to self.
    /// </summary>
    static Collision Hit(GameObject self, GameObject other)
    {
        Vector3 normal = Flat(self.transform.position - other.transform.position).normalized;
        ContactPoint contact = new ContactPoint { point = (self.transform.position + other.transform.position) / 2, normal = normal };
        Vector3 relative = self.GetComponent<Rigidbody>().velocity - other.GetComponent<Rigidbody>().velocity;
        return new Collision { gameObject = other, contacts = new[] { contact }, relativeVelocity = relative };
    }

    static float Radius(GameObject top)
    {
        return top.GetComponent<SphereCollider>().radius * top.transform.localScale.x;
    }

    static Vector3 Flat(Vector3 v)
    {
        return new Vector3(v.x, 0, v.z);
    }
}
