/// <summary>
/// Serializable enum of exchange animation kinds: cameraCenter = 0, playNPCAnimation = 1,
/// NPCmovement = 2.
/// </summary>
[System.Serializable]
public enum ExchangeAnimationType
{
	cameraCenter,
	playNPCAnimation,
	NPCmovement,
}
