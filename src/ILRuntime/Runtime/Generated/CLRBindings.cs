/*
 * Entry point for installing generated CLR method redirections into an ILRuntime AppDomain;
 * Initialize registers the LeanTweenVisual binding and Shutdown has no steps.
 */
namespace ILRuntime.Runtime.Generated
{
    class CLRBindings
    {


        /// <summary>
        /// Initialize the CLR binding
        /// </summary>
        public static void Initialize(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            DentedPixel_LTEditor_LeanTweenVisual_Binding.Register(app);
        }

        public static void Shutdown(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
        }
    }
}
