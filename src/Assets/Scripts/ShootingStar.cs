using UnityEngine;

//This script controls the downward movement of the shooting stars character
public class ShootingStar : MonoBehaviour
{
	void Start () 
	{
        gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -9.81f);
    }
}
