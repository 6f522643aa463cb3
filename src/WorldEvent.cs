/*
 * Serializable data describing a named world event: its conditions, its results with per-result
 * delays, and flags for firing only on start, allowing refires, and recording whether it has
 * fired. Nothing here evaluates these.
 */
using UnityEngine;

[System.Serializable]

public class WorldEvent {
			public string eventName;
			public WorldEventCondition[] conditions;
			public WorldEventResult[] results;
			public bool onlyFireOnStart;
			public bool canRefire;
			public bool fired;
}

[System.Serializable]
public class WorldEventCondition {
		public WorldEventConditionType conditionType;
		public string argument;
		public Target myTarget;
		/// <summary>
		/// The @ prefix lets the keyword object serve as the field name.
		/// </summary>
		public GameObject @object;
}

[System.Serializable]
public class WorldEventResult {
		public float resultDelay;
		public WorldEventResultType resultType;
		public string argument;
		public Target myTarget;
		public GameObject @object;
}
