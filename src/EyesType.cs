/// <summary>
/// Eye states in fixed order: Simple, Lock, Sleep and Blink.
/// </summary>
public enum EyesType { Simple,Lock,Sleep,Blink }
