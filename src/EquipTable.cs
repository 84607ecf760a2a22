/// <summary>
/// Holds one equipment row: required grade, occupation and position, integer base stats, and
/// double-valued rates such as crit, crit damage, resistances and hit.
/// </summary>
public class EquipTable
{
    public int id;
    public string name;
    public int needGrade;
    public int occupation;
    public int position;
    public int atk;
    public int spAtk;
    public int hp;
    public int def;
    public int magicDef;
    public int speed;
    public double crit;
    public double critDmg;
    public double resistCrit;
    public double resistCritdmg;
    public double dmgUp;
    public double dmgResistup;
    public double resistance;
    public double hit;
}
