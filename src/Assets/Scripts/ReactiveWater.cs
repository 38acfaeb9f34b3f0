using UnityEngine;

/// <summary>
/// This script is used to make the water seem realistic.  Whether an object would make an individual splash or not is
/// determined by the object's exit velocity on exiting water.
/// </summary>
public class ReactiveWater : MonoBehaviour
{
    /// <summary>
    /// Water physics constants
    /// </summary>
    const float springConstant = .02f;
    const float damping = .08f;
    const float spread = .005f;
    const float z = -1f;

    /// <summary>
    /// These are the variables for the actual water
    /// </summary>
    LineRenderer Body;
    float waterBaseHeight;
    float waterBottom;

    /// <summary>
    /// These are all the positioning variables that the water will possess
    /// 
    /// xPositions     - The x-axis positions of the water line
    /// yPositions     - The y-axis positions of the water line
    /// velocities     - The speeds of the water line
    /// accelerations  - The acceleration values of the water line
    /// </summary>
    float[] xPositions;
    float[] yPositions;
    float[] velocities;
    float[] accelerations;

    /// <summary>
    /// These are for the meshes that will show for the water line
    /// 
    /// meshObjects - The individual sections of the mesh that will make up the water line vertically
    /// colliders    - The colliders of the water line's objects (will determine whether a splash should or shouldn't be made)
    /// meshes      - The meshes that make up the water (triangles)
    /// </summary>
    GameObject[] meshObjects;
    GameObject[] colliders;
    Mesh[] meshes;

    /// <summary>
    /// This is the splash that will be made in Unity when an object exits the water creating a big enough "splash"
    /// </summary>
    public GameObject splash;

    /// <summary>
    /// The water material as specified in Unity
    /// </summary>
    public Material  waterMaterial;

    /// <summary>
    /// The water mesh (though this is not connected together as of now, so it is just a series of water meshes instead of 
    /// an actual inter-connected mesh)
    /// </summary>
    public GameObject waterMesh;

    // Use this for initialization
    void Start()
    {
        CreateWater(-400.0f, 405.0f, -21.0f, -52.0f);
    }

    /// <summary>
    /// This function is meant to trigger a splash for the water line.  The reason why there are certain position checks is because I do not know whether
    /// or not Unity handles exit position out of bounds.
    /// </summary>
    public void TriggerSplash(float positionX, float velocity)
    {
        if (positionX >= xPositions[0] && positionX <= xPositions[xPositions.Length - 1])
        {
            positionX -= xPositions[0];
            int index = Mathf.RoundToInt((xPositions.Length - 1) * (positionX / (xPositions[xPositions.Length - 1] - xPositions[0])));

            if ( velocities[index] > - .05f )
            {
                velocities[index] += velocity;
            }

            float lifetime = 2 + Mathf.Abs(velocity) * .07f;

            splash.GetComponent<ParticleSystem>().startSpeed = 8 + 2 * (Mathf.Pow(Mathf.Abs(velocity * 100), .5f));
            splash.GetComponent<ParticleSystem>().startSpeed = 9 + 2 * (Mathf.Pow(Mathf.Abs(velocity * 100), .5f));
            splash.GetComponent<ParticleSystem>().startLifetime = lifetime;

            Vector3 position = new Vector3(xPositions[index], yPositions[index] - .35f, z);
            GameObject splash_i = Instantiate(splash, position, Quaternion.identity) as GameObject;
            Destroy(splash_i, lifetime + .3f);
        }
    }

    /// <summary>
    /// This is the function that will serve to create the water line as well as the other water script functions which collaborate to create
    /// the illusion of the water "reacting" to objects.
    /// </summary>
    public void CreateWater(float Left, float Width, float Top, float Bottom)
    {
        gameObject.AddComponent<BoxCollider2D>();
        gameObject.GetComponent<BoxCollider2D>().offset = new Vector2(Left + Width / 2, (Top + Bottom)/2);
        gameObject.GetComponent<BoxCollider2D>().size = new Vector2(Width, Top - Bottom);
        gameObject.GetComponent<BoxCollider2D>().isTrigger = true;

        int edgecount = Mathf.RoundToInt(Width * 0.5f);
        int nodecount = edgecount + 1;

        Body = gameObject.AddComponent<LineRenderer>();
        Body.material = waterMaterial;
        Body.material.renderQueue = 1000;
        Body.SetVertexCount(nodecount);
        Body.SetWidth(.1f, .1f);

        xPositions = new float[nodecount];
        yPositions = new float[nodecount];
        velocities = new float[nodecount];
        accelerations = new float[nodecount];

        meshObjects = new GameObject[edgecount];
        meshes = new Mesh[edgecount];
        colliders = new GameObject[edgecount];

        waterBaseHeight = Top;
        waterBottom = Bottom;

        for (int i = 0; i < nodecount; i++)
        {
            yPositions[i] = Top;
            xPositions[i] = Left + Width * i / edgecount;
            Body.SetPosition(i, new Vector3(xPositions[i], Top, z));
            accelerations[i] = 0;
            velocities[i] = 0;
        }

        for (int i = 0; i < edgecount; i++)
        {
            meshes[i] = new Mesh();

            Vector3[] Vertices = new Vector3[4];
            Vertices[0] = new Vector3(xPositions[i], yPositions[i], z);
            Vertices[1] = new Vector3(xPositions[i + 1], yPositions[i + 1], z);
            Vertices[2] = new Vector3(xPositions[i], waterBottom, z);
            Vertices[3] = new Vector3(xPositions[i + 1], waterBottom, z);

            Vector2[] UVs = new Vector2[4];
            UVs[0] = new Vector2(0, 1);
            UVs[1] = new Vector2(1, 1);
            UVs[2] = new Vector2(0, 0);
            UVs[3] = new Vector2(1, 0);

            int[] tris = { 0, 1, 3, 3, 2, 0 };
            meshes[i].vertices = Vertices;
            meshes[i].uv = UVs;
            meshes[i].triangles = tris;

            meshObjects[i] = Instantiate(waterMesh, Vector3.zero, Quaternion.identity) as GameObject;
            meshObjects[i].GetComponent<MeshFilter>().mesh = meshes[i];
            meshObjects[i].transform.parent = transform;

            colliders[i] = new GameObject();
            colliders[i].name = "Trigger";
            colliders[i].AddComponent<BoxCollider2D>();
            colliders[i].transform.parent = transform;
            colliders[i].transform.position = new Vector3(Left + Width * (i + .5f) / edgecount, Top - .5f, 0);
            colliders[i].transform.localScale = new Vector3(Width / edgecount, 1f, 1f);
            colliders[i].GetComponent<BoxCollider2D>().isTrigger = true;
            colliders[i].AddComponent<WaterDetector>();
        }

    }

    /// <summary>
    /// This function updates the heights of the meshes that make up the water line when the water line object is tapped and 
    /// the value is recorded (shown by xPositions.Length - which is the amount of sections of the mesh there are (vertices))
    /// </summary>
    void UpdateMeshes()
    {
        for (int i = 0; i < meshes.Length; i++)
        {
            Vector3[] Vertices = new Vector3[4];
            Vertices[0] = new Vector3(xPositions[i], yPositions[i], z);
            Vertices[1] = new Vector3(xPositions[i + 1], yPositions[i + 1], z);
            Vertices[2] = new Vector3(xPositions[i], waterBottom, z);
            Vertices[3] = new Vector3(xPositions[i + 1], waterBottom, z);

            meshes[i].vertices = Vertices;
        }
    }

	/// <summary>
	/// In every frame update, this method updates the line of water in the water object
	/// </summary>
    void FixedUpdate()
    {
        //Water Spring Physics
        for (int i = 0; i < xPositions.Length; i++)
        {
            float force = springConstant * (yPositions[i] - waterBaseHeight) + velocities[i] * damping;
            accelerations[i] = -force;
            yPositions[i] += velocities[i];
            velocities[i] += accelerations[i];

            Body.SetPosition(i, new Vector3(xPositions[i], yPositions[i], z));
        }

        float[] leftDeltas = new float[xPositions.Length];
        float[] rightDeltas = new float[xPositions.Length];

        // Ripple propogation effect

        for (int i = 0; i < 8; i++)
        {
            for (int j = 0; j < xPositions.Length; j++)
            {
                if (j > 0)
                {
                    leftDeltas[j] = spread * (yPositions[j] - yPositions[j - 1]);
                    velocities[j - 1] += leftDeltas[j];
                }

                if (j < xPositions.Length - 1)
                {
                    rightDeltas[j] = spread * (yPositions[j] - yPositions[j + 1]);
                    velocities[j + 1] += rightDeltas[j];
                }
            }

            for (int j = 0; j < xPositions.Length; j++)
            {
                if (j > 0)
                    yPositions[j - 1] += leftDeltas[j];

                if (j < xPositions.Length - 1)
                    yPositions[j + 1] += rightDeltas[j];
            }
        }

        UpdateMeshes();
    }



}
