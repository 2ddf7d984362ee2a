/// <summary>
/// Facial expressions for the character; WindowShop chooses between Wow2 and Smile1 from the
/// selected background.
/// </summary>
public enum EmotionType { None,Smile1,Smile2,Smile3,NoEmo1,NoEmo2,Sad,Wow,Talking,Wow2,Angry }
