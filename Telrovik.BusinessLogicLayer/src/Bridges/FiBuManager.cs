using System;
using System.IO;
using System.Linq;
using Telrovik.Finance.Common;
using Telrovik.Utils;

namespace Telrovik.BusinessLogicLayer.Bridges
{
    /// <summary>
    /// The accounting system configured for this installation in bin\FiBu.config. The client is
    /// created on first use; until the file exists every use fails.
    /// </summary>
    public class FiBuManager : Manager<FiBuManager>
    {
        private IFiBuClient financeSystem;

        public IFiBuClient FinanceSystem => financeSystem ?? (financeSystem = CreateFinanceSystem());

        private static IFiBuClient CreateFinanceSystem()
        {
            var configuration = FiBuConfiguration.GetConfiguration(Path.Combine(PathUtils.BinDirectory, "FiBu.config"));
            // Each client derives from FiBuClient<T> with its own configuration type.
            var clientType = typeof(IFiBuClient).Assembly.GetTypes()
                .Single(t => !t.IsAbstract && t.BaseType != null && t.BaseType.IsGenericType
                             && t.BaseType.GetGenericTypeDefinition() == typeof(FiBuClient<>)
                             && t.BaseType.GetGenericArguments()[0] == configuration.GetType());
            return (IFiBuClient)Activator.CreateInstance(clientType, configuration);
        }
    }
}
