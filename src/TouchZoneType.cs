/// <summary>
/// Touch zones in fixed order, from Puzo (0) to Fap (5).
/// </summary>
public enum TouchZoneType { Puzo,Mouth,Eye,Hand,Foot,Fap }
