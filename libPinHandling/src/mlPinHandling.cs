/*
 * Supplies the plugin's language table. It is a subclass of mL whose constructor fills the
 * inherited sData array with one row per UI text. PinHandling passes an instance built for
 * Languages.DE to its base class. ucCRKeyHandling, and the parameter view it creates, each build
 * their own instance for the plugin's current language, so the whole table is filled again on
 * every such construction.
 */
namespace libPinHandling {
    using System;
    using System.Windows.Forms;
    using libInterface;
    using libSmartCard;
    using libSmartCard.UI;
    using libSmartCard.Utility;

    using Convert = System.Convert;
    using Exception = System.Exception;

    /// <summary>
    /// Only the constructor is defined here; the language handling and lookups such as get come
    /// from mL.
    /// </summary>
    public class mlPinHandling : mL {
        /// <summary>
        /// Language table of the PIN handling plugin
        /// </summary>
        /// <param name="l">Language to use</param>
        public mlPinHandling(Languages l)
            : base(l) {
            // Each row has three columns, as the comment below names them: the text, an identifier
            // and a developer text, all taken from CardStrings calls. Callers pass first-column
            // values to get, such as Z(), aa() and bs() in ucCRKeyHandling. PinHandling passes the
            // first-column values A(), b(), D() and E() to its base constructor. Several rows use
            // one call for both the identifier and the developer text. aL() is the text of two
            // rows with different identifiers, and the row of CC(), Cc() and CD() occurs twice, so
            // any edit to one of these should account for the other.
            sData = new string[,] {
        // string strText, string strLUId, string strDevelopText
        {CardStrings.A(),CardStrings.a(),CardStrings.B()},
	    {CardStrings.b(), CardStrings.C(),CardStrings.c()},
	    {CardStrings.D(), CardStrings.d(),CardStrings.d()},
	    {CardStrings.E(), CardStrings.e(), CardStrings.F()},
	    {CardStrings.f(), CardStrings.G(), CardStrings.g()},
	    {CardStrings.H(), CardStrings.h(), CardStrings.I()},
	    {CardStrings.i(), CardStrings.J(), CardStrings.j()},
	    {CardStrings.K(), CardStrings.k(), CardStrings.L()},
	    {CardStrings.l(), CardStrings.M(), CardStrings.m()},
	    {CardStrings.N(), CardStrings.n(), CardStrings.O()},
	    {CardStrings.o(), CardStrings.P(), CardStrings.p()},
	    {CardStrings.Q(), CardStrings.q(), CardStrings.R()},
	    {CardStrings.r(), CardStrings.S(), CardStrings.s()},
	    {CardStrings.T(), CardStrings.t(), CardStrings.U()},
	    {CardStrings.u(), CardStrings.V(), CardStrings.v()},
	    {CardStrings.W(), CardStrings.w(), CardStrings.X()},
	    {CardStrings.x(), CardStrings.Y(), CardStrings.y()},
	    {CardStrings.Z(), CardStrings.z(), CardStrings.aA()},
	    {CardStrings.aa(), CardStrings.aB(), CardStrings.ab()},
	    {CardStrings.aC(), CardStrings.ac(), CardStrings.aD()},
	    {CardStrings.ad(), CardStrings.aE(), CardStrings.ae()},
	    {CardStrings.aF(), CardStrings.af(), CardStrings.aG()},
	    {CardStrings.ag(), CardStrings.aH(), CardStrings.ah()},
	    {CardStrings.aI(), CardStrings.ai(), CardStrings.aJ()},
	    {CardStrings.aj(), CardStrings.aK(), CardStrings.ak()},
	    {CardStrings.aL(), CardStrings.al(), CardStrings.aM()},
	    {CardStrings.am(), CardStrings.aN(), CardStrings.an()},
	    {CardStrings.aO(), CardStrings.ao(), CardStrings.aP()},
	    {CardStrings.ap(), CardStrings.aQ(), CardStrings.aq()},
	    {CardStrings.aR(), CardStrings.ar(), CardStrings.aS()},
	    {CardStrings.@as(), CardStrings.aT(), CardStrings.at()},
	    {CardStrings.aU(), CardStrings.au(), CardStrings.aV()},
	    {CardStrings.av(), CardStrings.aW(), CardStrings.aw()},
	    {CardStrings.aX(), CardStrings.ax(), CardStrings.aY()},
	    {CardStrings.ay(), CardStrings.aZ(), CardStrings.az()},
	    {CardStrings.BA(), CardStrings.Ba(), CardStrings.BB()},
	    {CardStrings.Bb(), CardStrings.BC(), CardStrings.Bc()},
	    {CardStrings.BD(), CardStrings.Bd(), CardStrings.BE()},
	    {CardStrings.Be(), CardStrings.BF(), CardStrings.Bf()},
	    {CardStrings.BG(), CardStrings.Bg(), CardStrings.BH()},
	    {CardStrings.Bh(), CardStrings.BI(), CardStrings.Bi()},
	    {CardStrings.BJ(), CardStrings.Bj(), CardStrings.BK()},
	    {CardStrings.Bk(), CardStrings.BL(), CardStrings.Bl()},
	    {CardStrings.BM(), CardStrings.Bm(), CardStrings.BN()},
	    {CardStrings.Bn(), CardStrings.BO(), CardStrings.Bo()},
	    {CardStrings.BP(), CardStrings.Bp(), CardStrings.BQ()},
	    {CardStrings.Bq(), CardStrings.BR(), CardStrings.Br()},
	    {CardStrings.BS(), CardStrings.Bs(), CardStrings.BT()},
	    {CardStrings.Bt(), CardStrings.BU(), CardStrings.Bu()},
	    {CardStrings.BV(), CardStrings.Bv(), CardStrings.BW()},
	    {CardStrings.Bw(), CardStrings.BX(), CardStrings.Bx()},
	    {CardStrings.BY(), CardStrings.By(), CardStrings.BZ()},
	    {CardStrings.Bz(), CardStrings.bA(), CardStrings.ba()},
	    {CardStrings.bB(), CardStrings.bb(), CardStrings.bC()},
	    {CardStrings.bc(), CardStrings.bD(), CardStrings.bd()},
	    {CardStrings.bE(), CardStrings.be(), CardStrings.bF()},
	    {CardStrings.bf(), CardStrings.bG(), CardStrings.bg()},
	    {CardStrings.bH(), CardStrings.bh(), CardStrings.bI()},
	    {CardStrings.bi(), CardStrings.bJ(), CardStrings.bj()},
	    {CardStrings.bK(), CardStrings.bk(), CardStrings.bL()},
	    {CardStrings.bl(), CardStrings.bM(), CardStrings.bm()},
	    {CardStrings.bN(), CardStrings.bn(), CardStrings.bO()},
	    {CardStrings.aL(), CardStrings.bo(), CardStrings.bP()},
	    {CardStrings.bp(), CardStrings.bQ(), CardStrings.bq()},
	    {CardStrings.bR(), CardStrings.br(), CardStrings.bS()},
	    {CardStrings.bs(), CardStrings.bT(), CardStrings.bT()},
	    {CardStrings.bt(), CardStrings.bU(), CardStrings.bU()},
	    {CardStrings.bu(), CardStrings.bV(), CardStrings.bv()},
	    {CardStrings.bW(), CardStrings.bw(), CardStrings.bw()},
	    {CardStrings.bX(), CardStrings.bx(), CardStrings.bx()},
	    {CardStrings.bY(), CardStrings.by(), CardStrings.by()},
	    {CardStrings.bZ(), CardStrings.bz(), CardStrings.CA()},
	    {CardStrings.Ca(), CardStrings.CB(), CardStrings.Cb()},
	    {CardStrings.CC(), CardStrings.Cc(), CardStrings.CD()},
	    {CardStrings.Cd(), CardStrings.CE(), CardStrings.CE()},
	    {CardStrings.Ce(), CardStrings.CF(), CardStrings.Cf()},
	    {CardStrings.CG(), CardStrings.Cg(), CardStrings.CH()},
	    {CardStrings.Ch(), CardStrings.CI(), CardStrings.Ci()},
	    {CardStrings.CJ(), CardStrings.Cj(), CardStrings.CK()},
	    {CardStrings.CC(), CardStrings.Cc(), CardStrings.CD()},
	    {CardStrings.Ck(), CardStrings.CL(), CardStrings.Cl()},
	    {CardStrings.CM(), CardStrings.Cm(), CardStrings.Cm()},
	    {CardStrings.CN(), CardStrings.Cn(), CardStrings.CO()},
	    {CardStrings.Co(), CardStrings.CP(), CardStrings.Cp()},
	    {CardStrings.CQ(), CardStrings.Cq(), CardStrings.CR()},
	    {CardStrings.Cr(), CardStrings.CS(), CardStrings.Cs()}};
        }
    }
}
