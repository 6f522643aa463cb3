/*
 * Serializable record of one offered skill or passive, its price, and six integer stat values.
 */
using System;
[Serializable]
public class TaughtSkill
{
    public SkillName whichSkill;
    public PassiveName whichPassive;
    public int price;
    public int STR;
    public int DEX;
    public int INT;
    public int SKL;
    public int END;
    public int CHA;
    public TaughtSkill() {
    }
}
