using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Precomputes numBolts bolt shapes in Start and draws one of them on request. Each bolt is a list
/// of segments whose sprites are created only when the bolt is drawn.
/// </summary>
public class Lightning : MonoBehaviour
{
	private int lastBoltNumber;

	//These are all assigned when the prefab is instantiated
	public Vector3 startPoint;
	public Vector3 endPoint;
	public float thickness; 
	public GameObject lightningSegment;
	public bool inBackground;

	//Public variables that affect the appearance of the lightning strike
	public Color lineColor = Color.black;
	/// <summary>
	/// DrawRandomBolt rerolls until it gets a bolt different from the last one, so this must stay
	/// above 1.
	/// </summary>
	private int numBolts = 5;

	//List of all bolts (which is a list of bolt segments)
	public List<List<LightningBoltSegment>> lightningBolts = new List<List<LightningBoltSegment>>();
	//List of bolts that are fading
	List<int> fadingBolts = new List<int>();

	void Start ()
	{
		CreateNewBolts();
	}

	void Update ()
	{

	}

	/// <summary>
	/// Points sit at sorted random fractions along startPoint to endPoint and are pushed sideways
	/// along the perpendicular in the XY plane. A final segment always closes on endPoint, so a
	/// bolt has numSegments + 1 segments.
	/// </summary>
	List<LightningBoltSegment> CreateBolt ()
	{
		//This is a list of all the segments of a single bolt
		List<LightningBoltSegment> lightningBoltSegments = new List<LightningBoltSegment>();

		//This is the list of all the noise values (x in y=x)
		List<float> sortedNoiseValues = new List<float>();

		//This is the start/end point of the lightning segment being drawn
		Vector3 lightningStartPoint = startPoint;

		//This is "X" in y=x 
		Vector3 totalDistance = endPoint - startPoint;

		//Get the vector in the direction of a perpendicular line
		Vector3 perpendicularLineVector = Vector3.Normalize(new Vector3(totalDistance.y, -totalDistance.x, 0f));
		
		//This number is multiplied by a random value between negative this number and this number.
		//This is what affects how winding the strike is
		float maxWindDistance = 200;

		//This variable will encorporate how quickly the bolt will change directions and fall closer towards the ground
		//Increasing this value makes it converge faster
		float convergeRate = 0.002f;

		//This is the total wind distance (total winding done by random elements thus far)
		float totalWind = 0;

		//This will be the number of segments for the noise value.  The more noise value node intervals, the more bends a lightning bolt will have.
		int numSegments;

		//This number can be randomized to have some strikes with more numerous bends and others with less numerous segments.
		if(inBackground)
		{
			// The cast applies to the magnitude before scaling. A length of 10.7 gives 40
			// background segments or 2 foreground ones, and a foreground length under 4 gives one
			// straight segment.
			numSegments = (int) totalDistance.magnitude * 4;
		}
		else
		{
			numSegments = (int) totalDistance.magnitude / 4;
		}

		//Add in the necessary noise
		sortedNoiseValues.Add(0f);
		for(int count=0; count<numSegments; count++)
		{
			sortedNoiseValues.Add(Random.Range(0f, 1f));
		}

		// The leading 0 stays first after sorting because Random.Range never returns below 0, so
		// the first gap is measured from the start point.
		sortedNoiseValues.Sort();

		//Foreach noise value
		for(int count=1; count<sortedNoiseValues.Count; count++)
		{

			float currentNoiseValue = sortedNoiseValues[count];

			//This value dictates how converged towards the ground the bold is becoming
			float multFactor = totalDistance.magnitude * convergeRate * (currentNoiseValue - sortedNoiseValues[count-1]); 

			//This make sure the lightning bolt isn't going close to the ground until the last ten percent or so.
			float bottomConvergenceFactor;
			// Past 95 percent of the length the offset is scaled down linearly, to 0.5 at 0.975
			// and 0 at the end, so the bolt closes on endPoint.
			if(currentNoiseValue > 0.95f)
			{
				bottomConvergenceFactor = 20f*(1f-currentNoiseValue); //multiply this by whatever you want this bottom value to be
			}
			else
			{
				bottomConvergenceFactor = 1f;
			}

			//Get the random wind amount
			float randomWindAmount = Random.Range(-maxWindDistance, maxWindDistance + 1);

			//This basically is the line property of this line: ax + by + c = 0.
			//a is the lastWindAmount
			//b is the new random wind amount
			//c is kind of the convergence factor (similar to how one would calculate the truth behind this statement "distance = speed * time")
			//multFactor is more of the converged "speed" and the noise value is the "time"
			//Therefore we are comnbining activities, i.e. rate of convergence and (in math speak) doing "more work" to our original equation
			randomWindAmount -= (randomWindAmount - totalWind) * (1 - multFactor);
			randomWindAmount *= bottomConvergenceFactor;

			//This is the new segment endpoint
			Vector3 lightningEndPoint = startPoint + currentNoiseValue*totalDistance + randomWindAmount*perpendicularLineVector;
			
			//Initialize the segment
			lightningBoltSegments.Add(new LightningBoltSegment(lightningStartPoint, lightningEndPoint, thickness, lineColor, lightningSegment, inBackground));

			//Update the variables
			lightningStartPoint = lightningEndPoint;
			// The damped value is stored, so the bottom damping compounds over the last points.
			totalWind = randomWindAmount;
		}

		//Make sure the bolt always ends at its endpoint
		lightningBoltSegments.Add(new LightningBoltSegment(lightningStartPoint, endPoint, thickness, lineColor, lightningSegment, inBackground));

		return lightningBoltSegments;
	}

	/// <summary>
	/// Runs ten steps of fadingTime each, lowering alpha by 0.1 per step, then destroys the
	/// sprites. The segment data stays in lightningBolts, so the bolt can be drawn again.
	/// </summary>
	IEnumerator FadeBolt(int boltNumber, float fadingTime)
	{
		//Disable this segment from being called
		fadingBolts.Add(boltNumber);

		//Get the bolt to be faded
		List<LightningBoltSegment> lightningBoltSegments = lightningBolts[boltNumber];

		//This determines how long until it is completely faded ("Decreasing alpha by 0.1 every timepoint")
		for(int count=0; count<10; count++)
		{
			yield return new WaitForSeconds(fadingTime);

			//Fade it as it goes on
			foreach(LightningBoltSegment segment in lightningBoltSegments)
			{
				SpriteRenderer renderer = segment.lightningBoltSegmentInstance.GetComponent<SpriteRenderer>();
				Color newColor = renderer.color;
				newColor.a -= 0.1f;
				renderer.color = newColor;
			}
		}

		//Destroy the graphical bolt
		foreach(LightningBoltSegment segment in lightningBoltSegments)
		{
			Destroy(segment.lightningBoltSegmentInstance);
		}

		//Allow this segment of lightning to be
		fadingBolts.Remove(boltNumber);
	}

	/// <summary>
	/// A fadingTime of zero or less leaves the sprites on screen until SwapBolt destroys them.
	/// </summary>
	void DrawBolt (int boltNumber, float fadingTime)
	{
		//Prevent the drawing of segments and/or sounds for fading bolts
		if(!fadingBolts.Contains(boltNumber))
		{
			List<LightningBoltSegment> lightningBoltSegments = lightningBolts[boltNumber];

			//Draw the lightning bolt
			foreach(LightningBoltSegment segment in lightningBoltSegments)
			{
				segment.DrawSegment();
			}

			//This conditional is for if it needs to be faded
			if(fadingTime > 0f)
			{
				StartCoroutine(FadeBolt(boltNumber, fadingTime));
			}
		}
	}

	public void CreateNewBolts()
	{
		lightningBolts.Clear();

		for(int count=0; count < numBolts; count++)
		{
			lightningBolts.Add( CreateBolt() );
		}
	}

	public void DrawRandomBolt(float fadingTime)
	{
		// lastBoltNumber starts at 0, so bolt 0 is never the first one drawn.
		int boltNumber = Random.Range(0, numBolts);

		while(boltNumber == lastBoltNumber)
		{
			boltNumber = Random.Range(0, numBolts);
		}

		DrawBolt(boltNumber, fadingTime);

		lastBoltNumber = boltNumber;
	}

	public void SwapBolt()
	{
		List<LightningBoltSegment> lightningBoltSegments = lightningBolts[lastBoltNumber];

		foreach(LightningBoltSegment segment in lightningBoltSegments)
		{
			Destroy(segment.lightningBoltSegmentInstance);
		}

		DrawRandomBolt(0f);
	}
}

/// This class is a segment of a lightning bolt
public class LightningBoltSegment
{
	//Position Variables
	Vector3 startPoint;
	Vector3 endPoint;

	//Thickness params
	float thickness;
	const float scaleConstant = 1.5625f;
	float scaleValue = 1.45f;

	//Color params
	Color lineColor = Color.black;

	//Sprite
	GameObject lightningSegment;
	public GameObject lightningBoltSegmentInstance;

	//Check if in background
	private bool inBackground;
	private GameObject lightningLayer;
	private Vector3 previousLayerPosition;

	/// <summary>
	/// Background segments store their points offset by the position of the object tagged
	/// "Lightning Layer", which must exist when the bolt is built.
	/// </summary>
	public LightningBoltSegment( Vector3 startPoint, Vector3 endPoint, float thickness, Color lineColor, GameObject lightningSegment, bool inBackground)
	{
		this.startPoint = startPoint;
		this.endPoint = endPoint;
		this.thickness = thickness;
		this.lineColor = lineColor;
		this.lightningSegment = lightningSegment;
		this.inBackground = inBackground;

		if(inBackground)
		{
			lightningLayer = GameObject.FindGameObjectWithTag("Lightning Layer");
			previousLayerPosition = lightningLayer.transform.position;

			this.startPoint += previousLayerPosition;
			this.endPoint += previousLayerPosition;
		}
	}

	public void DrawSegment()
	{
		float newZ;
		if(inBackground)
		{
			newZ = 30;
		}
		else
		{
			newZ = 0.5f;
		}

		if(inBackground)
		{
			scaleValue = 1.55f;

			// Shifts both points by how far the layer moved since the last draw. A layer moving
			// from x 0 to x 5 moves them by +5.
			startPoint -= (previousLayerPosition - lightningLayer.transform.position);
			endPoint -= (previousLayerPosition - lightningLayer.transform.position);

			previousLayerPosition = lightningLayer.transform.position;
		}
		

		//This is "x"
		Vector3 opposite = endPoint - startPoint;

		//This is the position for the new instantiated object
		Vector3 newInstantiatedObjectPosition = new Vector3(startPoint.x + opposite.x/2, startPoint.y + opposite.y/2, newZ);

		//This is how the instantiated object scale will be changed (even though thickness and length ARE NOT determined by a ratio)
		Vector3 scaleVector = new Vector3(((opposite.magnitude*scaleConstant) - lightningSegment.GetComponent<Renderer>().bounds.size.x*scaleValue), thickness, 0);

		//This is the angle by which to rotate the object
		float rotationAngle = (Mathf.Atan2(opposite.y, opposite.x))*Mathf.Rad2Deg;

		//Instantiate and change its rotation/scale
		lightningBoltSegmentInstance = Object.Instantiate(lightningSegment, newInstantiatedObjectPosition, Quaternion.identity) as GameObject;
		
		if(inBackground)
		{
			lightningBoltSegmentInstance.layer = 8;
			lightningBoltSegmentInstance.transform.parent = lightningLayer.transform;
		}

		lightningBoltSegmentInstance.transform.Rotate(0, 0, rotationAngle);
		// Adds to the prefab's own scale rather than replacing it. x grows by length * 1.5625
		// minus prefab width * scaleValue, and y grows by thickness.
		lightningBoltSegmentInstance.transform.localScale += scaleVector;

		//Set the color
		lightningBoltSegmentInstance.GetComponent<SpriteRenderer>().color = lineColor;
	}
}
