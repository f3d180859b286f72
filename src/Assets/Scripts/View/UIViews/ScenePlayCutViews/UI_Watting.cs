/*
 * Spins a waiting icon at 80% scale and turns it 30 degrees clockwise on every fifth frame, so a
 * full turn takes 60 frames.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;
using System.Security.Cryptography;

public class UI_Watting : MonoBehaviour
{
    Vector3 vec;
    float ff = 0;
    float i = -300;
    // Use this for initialization
    void Awake()
    {
        transform.localScale = Vector3.one * 0.8f;
    }

    void OnDestroy()
    {
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (ff % 5 == 0)
        {
            transform.Rotate(new Vector3(0, 0, -30));
        }
        ff++;
    }
}
