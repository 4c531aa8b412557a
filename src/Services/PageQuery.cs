using Calrara.WebContentManagement.Models.Pages;
using Calrara.Fx.Models.Shared;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Calrara.WebContentManagement.Fx.Services
{
    public sealed partial class HttpContract
    {
        /// <summary>
        /// This groups the batch page query contract with its route.
        /// </summary>
        public class PageQuery
        {
            /// <summary>
            /// The contract for batch page queries. Each BatchQueryPages entry in the list is one
            /// query in the batch.
            /// </summary>
            public interface Interface
            {
                /// <summary>
                /// Query for pages in batches.
                /// </summary>
                /// <param name="pageQueries">A list of page queries</param>
                /// <returns>A list of batch queried pages</returns>
                ValueTask<ApiResponse<BatchQueryPagesResult>> QueryPagesWithBatchQuery(List<BatchQueryPages> pageQueries);
            }

            /// <summary>
            /// Contains the routes to the page query controller and methods
            /// </summary>
            public static class Routes
            {
                /// <summary>
                /// The base here is "api/pages", plural. It is a different base from "api/page" in
                /// Page.Routes, so keep the two apart.
                /// </summary>
                public const string BaseRoute = "api/pages";

                /// <summary>
                /// This route serves QueryPagesWithBatchQuery.
                /// </summary>
                public const string QueryPagesWithBatchQuery = BaseRoute + "/batchquery";
            }
        }
    }
}
