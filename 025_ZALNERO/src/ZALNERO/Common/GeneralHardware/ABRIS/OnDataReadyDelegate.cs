/*
 * Data-ready callback carrying one ReadyData struct, which bundles timing, value, residual,
 * results and side so they arrive together by value.
 */
namespace ZALNERO.Common.GeneralHardware.ABRIS
{
    // Used for communicating between the controller class and measurement class
    public struct ReadyData
    {
        // Both results, that is TestResult.
        public bool isLow;
        public double time;
        public double value;
        public int residual;
        public int globalTestTime;
        public ABRISTestResult results;
        public int side;
    }

    public delegate void OnDataReadyDelegate(ReadyData data);
}
