/*
 * Each frame snaps this transform to the player agent's destination; holding the i key re-enables
 * the agent's position and rotation updates.
 */
using System;
using UnityEngine;
[Serializable]
public class TestScript : MonoBehaviour
{
    public NavMeshAgent playerAgent;
    public TestScript() {
    }
    public virtual void Update()
    {
        transform.position = playerAgent.destination;
        if (Input.GetKey("i")) {
            playerAgent.updatePosition = true;
            playerAgent.updateRotation = true;
        }
    }
    public virtual void Main()
    {
    }
}
