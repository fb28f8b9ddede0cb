// The host's part: the start scene, the level, and frames run with keys read from input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example
{
    // Each line: key names to hold, then a frame count.
    public static void Main()
    {
        // The level is built and its frames have run before the first line of input is read.
        Start();
        int frame = 0;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A line such as "RightArrow Space 10" holds the named keys for 10 frames, and it
            // needs at least the count. Key names must match KeyCode exactly, or Enum.Parse
            // throws.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // The held set is replaced on each line, so keys from the previous line are released.
            Engine.keys = new HashSet<KeyCode>(words.SkipLast(1).Select(Enum.Parse<KeyCode>));
            // A count of 0 runs no frames but still prints a state, and frame keeps the running
            // total across lines.
            for (int i = int.Parse(words.Last()); i > 0; i--, frame++)
            {
                Engine.Frame();
            }
            // The candle is looked up again after every batch, so once a reload has happened its
            // replacement is the one reported.
            Candle candle = GameManager.instance.curPlayer;
            CharacterController2D controller = candle.GetComponent<CharacterController2D>();
            Vector3 pos = candle.transform.position;
            Vector2 vel = candle.GetComponent<Rigidbody2D>().velocity, platform = Engine.Find<MovingPlatformMotor2D>()[0].position;
            Console.WriteLine($"frame {frame} life {candle.curlifeTime:0.##} bar {Engine.Find<Slider>()[0].value:0.###} pos ({pos.x:0.##}, {pos.y:0.##})"
                + $" vel ({vel.x:0.##}, {vel.y:0.##}) facing {candle.transform.localScale.x} ice {controller.m_Ice} jump {controller.animator.values["Jump"]}"
                + $" sound {candle.GetComponent<AudioSource>().isPlaying} mask {candle.mask.localScale.x:0.##} flame {candle.fireParticle.transform.localScale.x}"
                + $" platform ({platform.x:0.##}, {platform.y:0.##}) music {Engine.Find<BGM>().Length}");
        }
    }

    // The start scene holds the music; it then loads the level, scene 0.
    public static void Start()
    {
        // The GameObject constructor appends itself to Engine.objects, so Last() on the next line
        // is this music object.
        new GameObject("BGM").AddComponent<AudioSource>().Play();
        Engine.objects.Last().AddComponent<BGM>();
        // The position in Engine.scenes is the build index, so Level is scene 0.
        Engine.scenes.Add(Level);
        // The first frame runs Start on the music alone. LoadScene then only queues the load, and
        // the second frame removes every object not marked kept, builds Level and runs it.
        Engine.Frame();
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    // The level: ground, ice beyond it, a moving platform, the candle, the game manager and the life bar.
    static void Level()
    {
        // Layer 8 is the one the controller's ground mask selects. The ground spans x from -10 to
        // 5 with its top at y 0.
        GameObject ground = new GameObject("Ground") { layer = 8 };
        ground.transform.position = new Vector3(-2.5f, -0.5f, 0);
        ground.AddComponent<BoxCollider2D>().size = new Vector2(15, 1);
        // The ice spans x from 5 to 25 with the same top, so running right leads straight from the
        // ground onto it.
        GameObject ice = new GameObject("Ice") { layer = 8, tag = "Ice" };
        ice.transform.position = new Vector3(15, -0.5f, 0);
        ice.AddComponent<BoxCollider2D>().size = new Vector2(20, 1);
        GameObject platform = new GameObject("Platform") { layer = 8 };
        // The platform spans x from -8 to -4 with its top at 2.25, and it moves right at 0.5 per
        // second.
        platform.transform.position = new Vector3(-6, 2, 0);
        platform.AddComponent<BoxCollider2D>().size = new Vector2(4, 0.5f);
        platform.AddComponent<MovingPlatformMotor2D>().velocity = new Vector2(0.5f, 0);

        GameObject player = new GameObject("Candle");
        // The default 1 by 1 box puts the candle's bottom at y 0, exactly on the ground's top.
        player.transform.position = new Vector3(0, 0.5f, 0);
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<AudioSource>();
        // As a child placed at -0.5, the check point sits at the candle's bottom edge and follows
        // it.
        Transform groundCheck = new GameObject("GroundCheck").transform;
        groundCheck.parent = player.transform;
        groundCheck.localPosition = new Vector3(0, -0.5f, 0);
        CharacterController2D controller = player.AddComponent<CharacterController2D>();
        controller.animator = player.AddComponent<Animator>();
        controller.clip = new AudioClip();
        controller.m_JumpForce = 10;
        // 1 << 8 is 256, a mask that selects layer 8 only.
        Set(controller, "m_WhatIsGround", new LayerMask { value = 1 << 8 });
        Set(controller, "m_GroundCheck", groundCheck);
        player.AddComponent<PlayerMovement>().controller = controller;
        Candle candle = player.AddComponent<Candle>();
        candle.myLight = player.AddComponent<Light2D>();
        candle.myLight.pointLightOuterRadius = 3;
        candle.myLight.pointLightInnerRadius = 1;
        candle.fireParticle = new GameObject("Fire").AddComponent<ParticleSystem>();
        candle.mask = new GameObject("Mask").transform;
        candle.defaultBurnSpeed = 5;

        // Awake runs inside AddComponent, so instance is set before curPlayer is assigned.
        new GameObject("GameManager").AddComponent<GameManager>().curPlayer = candle;
        GameObject bar = new GameObject("LifeBar");
        bar.AddComponent<Slider>();
        bar.AddComponent<CandleLiftUI>();
    }

    // Sets a private [SerializeField] field, as the inspector does.
    static void Set(object target, string field, object value)
    {
        // If the field name is misspelled, GetField gives null and the call throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
