#pragma warning disable 1591

namespace DBConverter {
    
    
    /// <summary>
    /// App
    /// </summary>
    public partial class App {
        
        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.STAThreadAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "8.0.1.0")]
        public static void Main() {
            DBConverter.App app = new DBConverter.App();
            app.Run();
        }
    }
}

#pragma warning restore 1591
