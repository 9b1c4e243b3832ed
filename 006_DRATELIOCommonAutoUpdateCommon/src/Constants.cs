/*
 * Holds shared constants: a database name, names for the development and production update
 * containers, an API key name and the service address.
 */
namespace DRATELIO.Common.AutoUpdate.Common
{
    public static class Constants
    {
        public const string DatabaseName = "DRATELIO";

        public const string DevelopmentContainer = "DevelopmentUpdates";
        public const string ProductionContainer = "ProductionUpdates";

        public const string ApiKeyName = "ApiKey";
        
        public const string Address = "https://updating-service.example";
    }
}
