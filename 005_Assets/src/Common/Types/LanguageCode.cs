namespace Common.Types
{
    // Server language ids as in LanguageName; the upper-case names are the older spelling of the same codes
    public enum LanguageCode : byte
    {
        en = 25,
        de = 22,
        es = 27,
        mx = 28,
        fr = 34,
        it = 55,
        ja = 56,
        ko = 64,
        pt = 93,
        br = 94,
        ru = 98,
        cn = 143,
        tw = 144,

        En = en,
        JA = ja,
        KO = ko,
        ZH_CN = cn,
        ZH_TW = tw
    }
}
