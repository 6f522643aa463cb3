/*
 * Serializable data classes that describe branching dialog. A DialogClass has a name, a portrait
 * and a set of exchanges, and its startingExchange entries pair a quest and status with the
 * exchange index to begin from. Each exchange holds speech, a speaker, a facing and its responses.
 * A response names the exchange to jump to and the actions to run, and can be gated by gender,
 * required or hiding quest states, gold and a charisma check. Dialog only exposes an array of
 * these for the inspector and holds no logic.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class DialogClass
{
	public string dialogName;

	public StartingExchange[] startingExchange;

	public string portrait;

	public ExchangeClass[] exchanges;
}

[Serializable]
public class StartingExchange
{
	public int whichQuest;

	public QuestStatus status;

	public int whichExchange;
}

[Serializable]
public class ExchangeClass
{
	public string speech;

	public TheSpeaker speaker;

	public SpeakerFacing facingWho;

	public ResponseClass[] responses;
}

[Serializable]
public class ResponseClass
{
	public string speech;

	public ResponseIcon icon;

	public int exchangeToJumpTo;

	public ResponseAction[] actions;

	public GenderRequirement genderRequirements;

	public QuestRequirement[] questRequirements;

	public QuestRequirement[] questHide;

	public int goldRequirement;

	public Vector2 charismaCheck;
}

[Serializable]
public class QuestRequirement
{
	public int whichQuest;

	public QuestStatus status;
}

[Serializable]
public class ResponseAction
{
	public ResponseActionType actionType;

	public string argument;
}

[Serializable]
public class DialogAnimation
{
	public float timeDelay;

	public ExchangeAnimationType animType;

	public string argument;
}

[Serializable]
public class Dialog : MonoBehaviour
{
	public DialogClass[] dialog;

	public virtual void Main()
	{
	}
}
