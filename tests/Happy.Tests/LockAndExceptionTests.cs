/*
 * Tests exercise an in-memory pessimistic lock manager and the exception information registries.
 * xUnit creates a new instance for each test, so each test gets its own lock manager and a random
 * entity name, and no test sees another's locks. The lock tests acquire, refuse and release locks
 * keyed by entity, id and owner. The exception test registers a provider and a friendly type, then
 * checks the dictionaries CreateInformation builds for three kinds of exception.
 */
using System;
using Happy.ExceptionHanding;
using Happy.PessimisticLock;
using Xunit;

namespace Happy.Tests
{
    /// <summary>
    /// 悲观锁管理器和异常信息注册机的规则
    /// </summary>
    public class LockAndExceptionTests
    {
        private readonly MemoryLockManager _locks = new MemoryLockManager();
        private readonly string _entity = Guid.NewGuid().ToString();

        [Fact]
        public void AcquireLock_RefusesAnotherOwner_AndOnlyTheOwnerReleases()
        {
            var policy = new DateTimeExpirationPolicy(10.0);

            Assert.True(_locks.AcquireLock(_entity, "1", "alice", policy));
            // Acquiring again as the current holder succeeds, so the holder can re-acquire its own
            // lock without being refused.
            Assert.True(_locks.AcquireLock(_entity, "1", "alice", policy));
            // A different owner is refused while the first lock is live.
            Assert.False(_locks.AcquireLock(_entity, "1", "bob", policy));
            // Releasing as a non-owner throws instead of doing nothing, and the message names the
            // caller's owner.
            var error = Assert.Throws<InvalidOperationException>(() => _locks.ReleaseLock(_entity, "1", "bob"));
            Assert.Equal("bob 没有持有该锁，不能释放。", error.Message);

            _locks.ReleaseLock(_entity, "1", "alice");
            // Once the holder releases, the other owner can take the same entity and id.
            Assert.True(_locks.AcquireLock(_entity, "1", "bob", policy));
            // A zero-length expiration is rejected when the policy is built.
            Assert.Throws<ArgumentOutOfRangeException>(() => new DateTimeExpirationPolicy(0.0));
        }

        [Fact]
        public void ReleaseLocks_OfAnOwner_AndExpiredLocks()
        {
            var live = new DateTimeExpirationPolicy(10.0);
            _locks.AcquireLock(_entity, "1", "alice", live);
            _locks.AcquireLock(_entity, "2", "alice", live);
            _locks.AcquireLock(_entity, "3", "bob", live);
            // A span of minus one tick makes this lock expired from the start. Releasing by owner
            // does not touch it, so only the expired-lock sweep can free it.
            _locks.AcquireLock(_entity, "4", "carol", new DateTimeExpirationPolicy(TimeSpan.FromTicks(-1)));

            _locks.ReleaseLocks("alice");
            _locks.ReleaseExpiredLocks();

            // Ids 1 and 2 were freed by the owner release. Id 3 is still held live by another
            // owner. Id 4 was freed by the expiry sweep.
            Assert.True(_locks.AcquireLock(_entity, "1", "dave", live));
            Assert.True(_locks.AcquireLock(_entity, "2", "dave", live));
            Assert.False(_locks.AcquireLock(_entity, "3", "dave", live));
            Assert.True(_locks.AcquireLock(_entity, "4", "dave", live));
        }

        private sealed class ProvidedException : Exception
        {
            public ProvidedException() : base("provided") { }
        }

        private sealed class FriendlyException : Exception
        {
            public FriendlyException() : base("friendly") { }
        }

        /// <summary>
        /// Replaces the default information for ProvidedException. The anonymous object's
        /// properties become the code and message keys of the result, alongside success.
        /// </summary>
        private sealed class Provider : ExceptionInformationProvider<ProvidedException>
        {
            protected override object CreateResult(ProvidedException exception)
            {
                return new { code = 42, message = "replaced " + exception.Message };
            }
        }

        [Fact]
        public void CreateInformation_ByDefault_ByProvider_AndForFriendlyExceptions()
        {
            // Registration goes through static members, so it is not undone when this test
            // instance is discarded.
            ExceptionInformationProviderRegistry.Register<ProvidedException>(new Provider());
            FriendlyExceptionRegistry.Register<FriendlyException>();

            var plain = ExceptionInformationProviderRegistry.CreateInformation(new InvalidOperationException("plain"));
            var provided = ExceptionInformationProviderRegistry.CreateInformation(new ProvidedException());
            var friendly = ExceptionInformationProviderRegistry.CreateInformation(new FriendlyException());

            // An unregistered exception yields a generic message instead of its own text. A
            // provider's fields are merged with success false. A friendly type exposes its short
            // type name and its own message.
            Assert.Equal(new object[] { false, "操作失败，请稍后重试。" }, new[] { plain["success"], plain["exception"] });
            Assert.Equal(new object[] { false, 42, "replaced provided" }, new[] { provided["success"], provided["code"], provided["message"] });
            Assert.Equal(new object[] { false, "FriendlyException", "friendly" }, new[] { friendly["success"], friendly["exception"], friendly["message"] });
            Assert.False(FriendlyExceptionRegistry.IsFriendly(typeof(InvalidOperationException)));
        }
    }
}
