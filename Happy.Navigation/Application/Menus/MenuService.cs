/*
 * Creates and updates Menu aggregates from MenuView data through the generic tree node service.
 * New aggregates get a fresh Guid, and view fields are copied onto them with AutoMapper.
 */
using System;
using AutoMapper;
using Happy.Application.Domain.CommonModel.TreeLike;
using Happy.Navigation.Domain;
using Happy.Navigation.Domain.Menus;
using Happy.Navigation.Domain.Services;
using Happy.Navigation.Query.Menus;

namespace Happy.Navigation.Application.Menus
{
    /// <summary>
    /// 菜单服务
    /// </summary>
    public sealed class MenuService:TreeNodeService<Menu,MenuView,INavigationUnitOfWork,INavigationNodePathRepairer>
    {
        /// <summary>
        /// The base builds the aggregate first, then AutoMapper copies the view's values onto that
        /// same instance and returns it.
        /// </summary>
        protected override Menu CreateAggregate(MenuView viewModel)
        {
            var aggregate = base.CreateAggregate(viewModel);
            return Mapper.Map(viewModel, aggregate);
        }

        /// <summary>
        /// The view is not read here; the new menu gets only a random id and its parent.
        /// </summary>
        protected override Menu NewAggregate(MenuView viewModel, Menu parent)
        {
            return new Menu(Guid.NewGuid(), parent);
        }
        protected override Menu NewAggregate(MenuView viewModel)
        {
            return new Menu(Guid.NewGuid());
        }
        protected override void UpdateAggregate(Menu aggregate, MenuView viewModel)
        {
            base.UpdateAggregate(aggregate, viewModel);
            Mapper.Map(viewModel, aggregate);
        }

        public MenuService()
        {
            
        }


    }
}
