/*
 * Base for domain services, giving them ServiceBase's cached, locator-based service lookup.
 */
using Happy.Primitive;

namespace Happy.Domain
{
    public abstract class DomainService : ServiceBase
    {
    }
}
