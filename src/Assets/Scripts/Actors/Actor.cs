/// <summary>
/// Groups five integer defence-type codes, 1 through 5, as constants nested in Actor.
/// </summary>
public class Actor
{
    //防御类型，与表中DefenceType一致
    public static class DefenceType
    {
        public const int Xiao = 1;
        public const int Da = 2;
        public const int Babao = 3;
        public const int Zhao = 4;
        public const int Robot = 5;
    }
}
