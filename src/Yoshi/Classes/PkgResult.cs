namespace Yoshi.Classes
{
    /// <summary>The answer of a service: whether it did it, whether the account is inactive, and why not.</summary>
    public sealed class PkgResult
    {
        public bool result;
        public bool inactive;
        public string msg;
    }
}
