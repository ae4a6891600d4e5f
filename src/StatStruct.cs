/// <summary>
/// A creature's stats: BasicAI hunts while hunger is below 150. prey lists what it eats besides its
/// diet, null for none.
/// </summary>
public struct StatStruct {
    public float health;
    public float stamina;
    public float strength;
    public float hunger;
    public float thirst;
    public string diet;
    public string[] prey;

    public StatStruct(float health, float stamina, float strength, float hunger, float thirst, string diet, string[] prey) {
        this.health = health;
        this.stamina = stamina;
        this.strength = strength;
        this.hunger = hunger;
        this.thirst = thirst;
        this.diet = diet;
        this.prey = prey;
    }
}
