using UnityEngine;

// Controller AI for npc plane
public class AirplaneAI : MonoBehaviour
{
    // Way Point 
    public Transform path;
    private Vector3 relativePos;

    // Speed and Rotate Speed of npc
    public float forwardspeed = 10.0f;
    public float rotatespeed = 1.0f;
    public float DistancePoint = 10.0f;

    private int countPassed = 1;

    

    void Update()
    {
        int i = 1;
        foreach (Transform item in path)
        {
            // If i equal i Counter
            if (i == countPassed)
            {
                //Going to Check Position and Go to Next one
                relativePos = path.FindChild(i.ToString()).position - transform.position;

                if (Vector3.Distance(transform.position, path.FindChild(i.ToString()).position) < DistancePoint) 
                {
                    countPassed++;

                    if (countPassed > path.childCount)
                    {
                        countPassed = 1;  // Back to First One
                    }
                }
            }
            i++;
        }

        //Control plane to point
        Quaternion rotationplane = Quaternion.LookRotation(relativePos);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotationplane, Time.deltaTime * rotatespeed);
        transform.Translate(0, 0, forwardspeed * Time.deltaTime);

    }
}
