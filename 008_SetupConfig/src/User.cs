namespace BizSystemConfigurator
{
    /// <summary>
    /// Who opens the configurator: MainWindow shows the Activation tab and the Encrypt and
    /// Decrypt buttons by this level.
    /// </summary>
    public class User
    {
        public enum Level { User, Admin }
    }
}
