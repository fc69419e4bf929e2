// Stand-in for the Facebook SDK for Unity (v6, namespace Facebook): FBResult, the answer a Facebook call gives.
namespace Facebook
{
    public class FBResult
    {
        public FBResult(string text, string error) { Text = text; Error = error; }
        public string Text { get; private set; }
        public string Error { get; private set; }
    }
}
