/*
 * Abstract ServiceBase subclass that adds no members, only a protected constructor.
 */
using Happy.Primitive;

namespace Happy.Application.Domain
{
    public abstract class ApplicationService : ServiceBase
    {
        protected ApplicationService() { }
    }
}
