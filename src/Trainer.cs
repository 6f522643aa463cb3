/*
 * Serializable trainer record: name, taught skills, and a quest index with its status.
 */
using System;
[Serializable]
public class Trainer
{
    public string trainerName;
    public TaughtSkill[] skills;
    public int questLink;
    public QuestStatus questStatus;
    public Trainer() {
    }
}
