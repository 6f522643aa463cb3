/*
 * Parks this object's NavMeshAgent where it stands on wake and stops the agent from rotating the
 * transform.
 */
using System;
using UnityEngine;
[Serializable]
public class TempAgentAssist : MonoBehaviour
{
    public NavMeshAgent myAgent;
    public Transform myTransform;
    public TempAgentAssist() {
    }
    public virtual void Awake()
    {
        myAgent = (NavMeshAgent)((GameObject)gameObject).GetComponent(typeof(NavMeshAgent));
        // The agent's own position becomes its destination, so it starts with nowhere to go.
        myAgent.destination = ((Transform)transform).position;
        myTransform = transform;
        myAgent.updateRotation = false;
    }
    public virtual void LateUpdate()
    {
    }
    public virtual void Main()
    {
    }
}
