// Stands in for ILRuntime's generated binding entry point, which LoadILRuntime finds by name and calls.
namespace ILRuntime.Runtime.Generated
{
    class CLRBindings
    {
        public static void Initialize(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            System_Type_Binding.Register(app);
            UnityEngine_Application_Binding.Register(app);
        }
    }
}
