// The host's part: the game's scene made in code through the engine stand-in, with the components
// wired as the game wires them. Art is left out: materials are blank.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public class Scene
{
    /// <summary>
    /// Program.Print reads these after each batch of steps: the title's state, the creature's
    /// motion, the camera's position and the wall's material.
    /// </summary>
    public GameObject title, creature, wall;
    public Camera camera;
    public Scientist scientist;

    /// <summary>
    /// Everything is built before the first Engine.Step, so Awake and Start for all of it run
    /// together on that step. The creature comes first because both camera components take its
    /// transform as their target.
    /// </summary>
    public static Scene Build()
    {
        Scene scene = new Scene();
        scene.creature = Creature();

        // The creature sits at the origin, so the camera's start position already equals the
        // follow camera's zoom-in offset from it.
        GameObject cam = Make("Main Camera", new Vector3(0, 4, -7));
        scene.camera = cam.AddComponent<Camera>();
        FollowCam follow = cam.AddComponent<FollowCam>();
        follow.target = scene.creature.transform;
        follow.zoomInOffset = new Vector3(0, 4, -7);
        follow.zoomOutOffset = new Vector3(0, 7, -11);
        follow.zoomInAngle = new Vector3(25, 0, 0);
        follow.zoomOutAngle = new Vector3(35, 0, 0);
        // Mask 1 has only bit 0 set, so it selects layer 0, which Make gives the wall by default.
        follow.checkLayerMask = 1;
        SeeThroughCam seeThroughCam = cam.AddComponent<SeeThroughCam>();
        seeThroughCam.target = scene.creature.transform;
        seeThroughCam.seeThroughRadius = 0.5f;
        seeThroughCam.seeThroughLayerMask = 1;

        // The wall's centre lies on the straight line from the camera at (0, 4, -7) to the
        // creature at the origin. Halfway along that line z is -3.5 and y is 2, so the wall blocks
        // the view from the start.
        scene.wall = Make("Wall", new Vector3(0, 2, -3.5f));
        Sphere(scene.wall, 1);
        // The renderer and its material must exist before the first step. SeeThrough's Awake reads
        // sharedMaterial then and keeps it as the material to restore.
        scene.wall.AddComponent<Renderer>().sharedMaterial = new Material { name = "wall" };
        scene.wall.AddComponent<SeeThrough>().seeThroughMaterial = new Material { name = "see-through" };

        new GameObject("LabelCanvas", typeof(RectTransform)).AddComponent<Cached>();
        // Gob is switched off so it serves only as a copy source. Engine.All skips inactive
        // objects, so it gets no messages, and its transform is handed to the limb template's
        // Attachable.
        GameObject gob = Make("Gob", Vector3.zero);
        gob.SetActive(false);
        // The limb template gets the shared key pairs and an inactive label template.
        GameObject limb = LimbPrefab(KeyPairs(), LabelPrefab(), gob.transform);
        Make("Level", Vector3.zero).AddComponent<LevelController>().limbPrefabs = new[] { limb };

        scene.scientist = Scientist(new Vector3(-5, 0, 6));

        // The listener closes over scene. Whenever anyKeyPressedEvent is invoked, the title is
        // switched off, and Program.Print then reports it as gone.
        scene.title = Make("Title", Vector3.zero);
        AnyKeyAction anyKey = scene.title.AddComponent<AnyKeyAction>();
        anyKey.anyKeyPressedEvent = new UnityEvent();
        anyKey.anyKeyPressedEvent.AddListener(() => scene.title.SetActive(false));
        return scene;
    }

    /// <summary>
    /// SetParent keeps the world position, so the fresh object is parented first and localPosition
    /// is assigned afterwards. That makes the given position relative to the parent, or the world
    /// position when there is none.
    /// </summary>
    public static GameObject Make(string name, Vector3 localPosition, Transform parent = null, int layer = 0)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent);
        g.transform.localPosition = localPosition;
        g.layer = layer;
        return g;
    }

    public static SphereCollider Sphere(GameObject g, float radius, bool isTrigger = false)
    {
        SphereCollider c = g.AddComponent<SphereCollider>();
        c.radius = radius;
        c.isTrigger = isTrigger;
        return c;
    }

    /// <summary>
    /// One asset with three pairs (Q/W, E/R and Alpha1/Alpha2). Instantiate remaps only objects
    /// inside the copied tree, so every limb copy points to this same asset.
    /// </summary>
    public static KeyCodePairs KeyPairs()
    {
        KeyCodePairs pairs = ScriptableObject.CreateInstance<KeyCodePairs>();
        pairs.keyCodePairs = new[]
        {
            new KeyCodePair { downKeyCode = KeyCode.Q, upKeyCode = KeyCode.W },
            new KeyCodePair { downKeyCode = KeyCode.E, upKeyCode = KeyCode.R },
            new KeyCodePair { downKeyCode = KeyCode.Alpha1, upKeyCode = KeyCode.Alpha2 },
        };
        return pairs;
    }

    public static AppendageLabel LabelPrefab()
    {
        // Left inactive as a template. Its fields point at its own children, so a copy made by
        // Instantiate points at the copy's children.
        GameObject g = new GameObject("Label", typeof(RectTransform));
        AppendageLabel label = g.AddComponent<AppendageLabel>();
        label.textDown = Make("Down", Vector3.zero, g.transform).AddComponent<TextMeshProUGUI>();
        label.textUp = Make("Up", Vector3.zero, g.transform).AddComponent<TextMeshProUGUI>();
        label.imageDown = Make("DownBack", Vector3.zero, g.transform).AddComponent<Image>();
        label.imageUp = Make("UpBack", Vector3.zero, g.transform).AddComponent<Image>();
        g.SetActive(false);
        return label;
    }

    // The body on layer ATTACHED with attachment points around it.
    public static GameObject Creature()
    {
        GameObject creature = Make("Creature", Vector3.zero, null, Layers.ATTACHED);
        creature.AddComponent<CreatureMover>().rb = creature.AddComponent<Rigidbody>();
        Sphere(creature, 0.5f);
        foreach (Vector3 offset in new[] { new Vector3(0.5f, 0, 0), new Vector3(-0.5f, 0, 0), new Vector3(0, 0, 0.5f), new Vector3(0, 0, -0.5f) })
        {
            // Each point lies 0.5 from the centre along plus or minus x or z, on the surface of
            // the body's 0.5 sphere. It sits on ATTACHMENT_JOINT, the layer that the Attachable's
            // attachLayerMask in LimbPrefab selects.
            GameObject point = Make("AttachmentPoint", offset, creature.transform, Layers.ATTACHMENT_JOINT);
            point.AddComponent<AttachmentJoint>();
            Sphere(point, 0.2f);
        }
        return creature;
    }

    // A loose limb: a holder that joins it to the creature, around a limb root with one child segment.
    public static GameObject LimbPrefab(KeyCodePairs pairs, AppendageLabel labelPrefab, Transform gobPrefab)
    {
        // The holder's trigger sphere of radius 1.5 is three times the creature body's radius.
        // Like the segments, it sits on UNATTACHED.
        GameObject holder = Make("Limb", Vector3.zero, null, Layers.UNATTACHED);
        holder.AddComponent<Rigidbody>();
        Sphere(holder, 1.5f, true);
        // The root's hinge has no connected body. The hand's hinge connects to the root's
        // Rigidbody at (0, 0, 1), which is also the hand's place relative to the root.
        Appendage root = Segment("Arm", Vector3.zero, holder.transform, pairs, null);
        root.isAppendageRoot = true;
        root.appendageLabelPrefab = labelPrefab;
        Segment("Hand", new Vector3(0, 0, 1), root.transform, pairs, root.GetComponent<Rigidbody>());
        Attachable attachable = holder.AddComponent<Attachable>();
        attachable.joint = root.GetComponent<HingeJoint>();
        attachable.gobPrefabs = new[] { gobPrefab };
        // Shifting 1 left by a layer number gives a mask with only that layer's bit set.
        attachable.attachLayerMask = 1 << Layers.ATTACHMENT_JOINT;
        // Switched off only after all parts are added, so neither the template nor its children
        // ever get Awake. Instantiate resets awoken and started, so each copy gets its own.
        holder.SetActive(false);
        return holder;
    }

    /// <summary>
    /// The Appendage starts disabled, so even in an active copy it gets no Update until something
    /// enables it.
    /// </summary>
    static Appendage Segment(string name, Vector3 localPosition, Transform parent, KeyCodePairs pairs, Rigidbody connectedBody)
    {
        GameObject g = Make(name, localPosition, parent, Layers.UNATTACHED);
        g.AddComponent<Rigidbody>();
        HingeJoint joint = g.AddComponent<HingeJoint>();
        joint.connectedBody = connectedBody;
        joint.connectedAnchor = localPosition;
        joint.spring.spring = 10;
        Sphere(g, 0.5f);
        Appendage appendage = g.AddComponent<Appendage>();
        appendage.keyCodePairs = pairs;
        appendage.enabled = false;
        return appendage;
    }

    public static Scientist Scientist(Vector3 position)
    {
        GameObject g = Make("Scientist", position);
        Scientist scientist = g.AddComponent<Scientist>();
        scientist.rb = g.AddComponent<Rigidbody>();
        scientist.anim = g.AddComponent<Animator>();
        // This mask selects only the creature's layer, ATTACHED, and not the UNATTACHED loose
        // limbs.
        scientist.attackLayerMask = 1 << Layers.ATTACHED;
        // As a child placed 1.2 ahead and 0.5 up, with a trigger sphere of radius 1, the axe moves
        // and turns with the scientist.
        GameObject axe = Make("Axe", new Vector3(0, 0.5f, 1.2f), g.transform);
        Sphere(axe, 1, true);
        scientist.axe = axe.AddComponent<Axe>();
        scientist.axe.splat = axe.AddComponent<ParticleSystem>();
        return scientist;
    }
}
