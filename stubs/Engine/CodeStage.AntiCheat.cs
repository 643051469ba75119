// Stand-in for Anti-Cheat Toolkit's ObscuredInt (CodeStage.AntiCheat.ObscuredTypes): an int held XOR-ed with a random
// key, so that the number is not in memory as it is.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        static readonly System.Random keys = new System.Random();
        readonly int key;
        readonly int hiddenValue;

        ObscuredInt(int value)
        {
            key = keys.Next();
            hiddenValue = value ^ key;
        }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.hiddenValue ^ value.key; }
        public override string ToString() { return ((int)this).ToString(); }
    }
}
