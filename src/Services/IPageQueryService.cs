/*
 * Starts an asynchronous batch query context over pages, typed with the batch page query and
 * result models.
 */
using Calrara.Fx.Queries;
using Calrara.WebContentManagement.Models.Pages;
using System.Threading.Tasks;

namespace Calrara.WebContentManagement.Fx.Services
{
    public interface IPageQueryService
    {
        ValueTask<ICalraraBatchQueryContext<BatchQueryPages, BatchQueryPagesResult>> BuildBatchPageQueryAsync();
    }
}
