/*
 * Tests the domain infrastructure through the navigation module: optimistic concurrency checks on
 * aggregate roots, interceptor calls around a unit-of-work flush, the lifetimes the bootstrapped
 * container gives to units of work and repositories, name-based registration of event subscribers,
 * and repository creation on a unit of work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CommonServiceLocator;
using Happy.Bootstrap;
using Happy.Bootstrap.Unity;
using Happy.Domain;
using Happy.Domain.EntityFramework;
using Happy.Navigation.Domain;
using Happy.Navigation.Domain.EntityFramework;
using Happy.Navigation.Domain.EntityFramework.Menus;
using Happy.Navigation.Domain.Menus;
using Xunit;

namespace Happy.Tests
{
    /// <summary>
    /// 聚合根、工作单元、仓储和启动装配的规则
    /// </summary>
    public class DomainTests : NavigationTest
    {
        /// <summary>
        /// A minimal aggregate that sets its OptimisticKey directly, so CheckConcurrent can be
        /// tested without a database.
        /// </summary>
        private sealed class Aggregate : AggregateRoot<int>
        {
            public Aggregate(byte[] optimisticKey)
            {
                OptimisticKey = optimisticKey;
            }
        }

        /// <summary>
        /// Expected rules: equal bytes pass; different bytes, or a null stored key, throw
        /// OptimisticConcurrencyException; and an empty key from the caller throws
        /// ArgumentException.
        /// </summary>
        [Fact]
        public void CheckConcurrent_AcceptsOnlyTheSameKey()
        {
            var aggregate = new Aggregate(new byte[] { 1, 2 });

            aggregate.CheckConcurrent(new byte[] { 1, 2 });
            Assert.Throws<OptimisticConcurrencyException>(() => aggregate.CheckConcurrent(new byte[] { 1, 3 }));
            Assert.Throws<ArgumentException>(() => aggregate.CheckConcurrent(new byte[0]));
            // {1, 23} and {12, 3} both read "123" when their numbers are joined as text, so the
            // check must compare bytes, not such text.
            Assert.Throws<OptimisticConcurrencyException>(() => new Aggregate(new byte[] { 1, 23 }).CheckConcurrent(new byte[] { 12, 3 }));
            Assert.Throws<OptimisticConcurrencyException>(() => new Aggregate(null).CheckConcurrent(new byte[] { 1 }));
        }

        /// <summary>
        /// Logs each interceptor call together with the unit of work's state, so the test can
        /// assert the order of calls and what was pending at each one.
        /// </summary>
        private sealed class RecordingInterceptor : Interceptor<NavigationUnitOfWork>
        {
            public readonly List<string> Calls = new List<string>();

            protected override void BeforeFlush(NavigationUnitOfWork unitOfWork)
            {
                // Records how many menus the context tracks locally and whether it has unsaved
                // changes at that moment.
                Calls.Add("before " + unitOfWork.Set<Menu>().Local.Count + " " + unitOfWork.ChangeTracker.HasChanges());
            }

            protected override void AfterFlush(NavigationUnitOfWork unitOfWork)
            {
                Calls.Add("after " + unitOfWork.ChangeTracker.HasChanges());
            }
        }

        [Fact]
        public void UnitOfWork_RunsInterceptorsAroundFlush_AndReportsConflicts()
        {
            var interceptor = new RecordingInterceptor();
            var menu = new Menu(Guid.NewGuid()) { Title = "T" };
            using (var unitOfWork = new NavigationUnitOfWork())
            {
                unitOfWork.RegisterInterceptor(interceptor);
                unitOfWork.Set<Menu>().Add(menu);
                unitOfWork.Flush();

                using (var other = new NavigationUnitOfWork())
                {
                    // A second context changes the row outside this unit of work; the test expects
                    // the menu's stored version to stop matching the one the tracked menu holds.
                    other.Database.ExecuteSqlCommand("UPDATE Menus SET Title = 'Other'");
                }
                menu.Title = "Mine";
                Assert.Throws<OptimisticConcurrencyException>(() => unitOfWork.Flush());
            }
            // The first flush logs 1 pending menu before and none after. The second flush runs
            // BeforeFlush, then fails with the conflict, so no second "after" entry is recorded.
            Assert.Equal(new[] { "before 1 True", "after False", "before 1 True" }, interceptor.Calls);
        }

        /// <summary>
        /// Expects one shared unit of work under INavigationUnitOfWork, IUnitOfWork, the concrete
        /// class and a repository's UnitOfWork, a different one inside InRequest, and a new
        /// repository on each resolve.
        /// </summary>
        [Fact]
        public void Bootstrap_GivesOneUnitOfWorkPerThread_AndNewServicesEachTime()
        {
            var locator = ServiceLocator.Current;
            var unitOfWork = locator.GetInstance<INavigationUnitOfWork>();

            Assert.Same(unitOfWork, locator.GetInstance<IUnitOfWork>());
            Assert.Same(unitOfWork, locator.GetInstance<NavigationUnitOfWork>());
            Assert.Same(unitOfWork, locator.GetInstance<IRepository<Menu, Guid>>().UnitOfWork);
            Assert.NotSame(unitOfWork, InRequest(() => locator.GetInstance<IUnitOfWork>()));
            Assert.NotSame(locator.GetInstance<IRepository<Menu, Guid>>(), locator.GetInstance<IRepository<Menu, Guid>>());
        }

        /// <summary>
        /// Subscriber interface and class declared in the test assembly, which the next test scans.
        /// </summary>
        public interface ISampleSubscriber
        {
        }

        public sealed class SampleEventSubscriber : ISampleSubscriber
        {
        }

        /// <summary>
        /// Bootstraps the test assembly with the event subscriber register. It expects each
        /// subscriber to be registered under its full type name, resolved anew each time and listed
        /// once by GetAllInstances, and expects resolving without a name to throw
        /// ActivationException.
        /// </summary>
        [Fact]
        public void EventSubscriberRegister_RegistersSubscribersByName()
        {
            var bootstrapService = new BootstrapService();
            bootstrapService.IntegrateWithUnity();
            bootstrapService.UseRegisterServiceByConventionPlug().UseEventSubscriberRegister();
            bootstrapService.Start(Assembly.GetExecutingAssembly());

            var name = typeof(SampleEventSubscriber).FullName;
            var subscriber = ServiceLocator.Current.GetInstance<ISampleSubscriber>(name);
            Assert.IsType<SampleEventSubscriber>(subscriber);
            Assert.NotSame(subscriber, ServiceLocator.Current.GetInstance<ISampleSubscriber>(name));
            Assert.Single(ServiceLocator.Current.GetAllInstances<ISampleSubscriber>());
            Assert.Throws<ActivationException>(() => ServiceLocator.Current.GetInstance<ISampleSubscriber>());
        }

        /// <summary>
        /// Given the repository interface, CreateRepository yields MenuRepository; given the class,
        /// it builds the repository on this same unit of work.
        /// </summary>
        [Fact]
        public void CreateRepository_ResolvesAnInterface_AndBuildsAClassOnTheUnitOfWork()
        {
            var unitOfWork = new NavigationUnitOfWork();

            Assert.IsType<MenuRepository>(unitOfWork.CreateRepository<IRepository<Menu, Guid>>());
            Assert.Same(unitOfWork, unitOfWork.CreateRepository<MenuRepository>().UnitOfWork);
        }
    }
}
