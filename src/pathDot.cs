/*
 * Serializable pair holding a Transform reference and a Renderer reference.
 */
using System;
using UnityEngine;

    [Serializable]
    public class pathDot
    {
        public Transform myTransform;
        public Renderer myRenderer;
    }
