namespace Agilent.MSAcquisition.CustomizeFolderUtility
{
    class CustomizeFolderUtilityProgram
    {
        /// <summary>
        /// All argument and folder errors are printed to the console inside ExecuteUtility, so none
        /// escape Main.
        /// </summary>
        static void Main(string[] args)
        {
            CustomizeFolderUtility customizeFolderUtility = new CustomizeFolderUtility();
            customizeFolderUtility.ExecuteUtility(args);
        }                
    }
}
