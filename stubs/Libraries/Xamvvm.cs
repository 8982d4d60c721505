// Stand-in for Xamvvm (Xamvvm.Core and Xamvvm.Forms), which no registry here serves. Written from this
// project's callers: the page factory and its cache, navigation page registration, the page-model
// extensions and the MVVM base types.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamvvm
{
    public interface IBasePageModel : INotifyPropertyChanged
    {
    }

    /// <summary>
    /// Marks the page that shows a page model of type TPageModel.
    /// </summary>
    public interface IBasePage<out TPageModel> where TPageModel : class, IBasePageModel
    {
    }

    public class BaseModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }

    /// <summary>
    /// Keeps each property's value under the name of the property that reads or writes it.
    /// </summary>
    public class BasePageModel : IBasePageModel
    {
        readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        protected T GetField<T>([CallerMemberName] string propertyName = null)
        {
            return fields.TryGetValue(propertyName, out var value) ? (T)value : default(T);
        }

        protected void SetField<T>(T value, [CallerMemberName] string propertyName = null)
        {
            if (fields.TryGetValue(propertyName, out var old) && Equals(old, value))
                return;
            fields[propertyName] = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class BaseCommand : ICommand
    {
        readonly Func<object, Task> execute;

        public BaseCommand(Action<object> execute)
        {
            this.execute = param => { execute(param); return Task.CompletedTask; };
        }

        public BaseCommand(Func<object, Task> execute)
        {
            this.execute = execute;
        }

        /// <summary>
        /// Handlers are dropped and CanExecute is always true, so a bound control never gets
        /// disabled; Xamvvm's BaseCommand can take a canExecute function and raise
        /// CanExecuteChanged.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public async void Execute(object parameter)
        {
            await execute(parameter);
        }
    }

    public static class XamvvmCore
    {
        public static XamvvmFormsFactory CurrentFactory { get; private set; }

        public static void SetCurrentFactory(XamvvmFormsFactory factory)
        {
            CurrentFactory = factory;
        }
    }

    /// <summary>
    /// Creates the page for a page model (the type implementing IBasePage of it) together with a new page
    /// model as its binding context, and keeps up to cacheSize pages so the same instance comes back.
    /// </summary>
    public class XamvvmFormsFactory
    {
        readonly Application app;
        readonly int cacheSize;
        readonly bool automaticAssembliesDiscovery;
        readonly Dictionary<Type, Func<Page>> navigationPages = new Dictionary<Type, Func<Page>>();
        readonly List<KeyValuePair<Type, Page>> cache = new List<KeyValuePair<Type, Page>>();

        public XamvvmFormsFactory(Application app, int cacheSize, bool automaticAssembliesDiscovery)
        {
            this.app = app;
            this.cacheSize = cacheSize;
            this.automaticAssembliesDiscovery = automaticAssembliesDiscovery;
        }

        public void RegisterNavigationPage<TNavPageModel>(Func<IBasePage<IBasePageModel>> initialPage) where TNavPageModel : class, IBasePageModel
        {
            navigationPages[typeof(TNavPageModel)] = () => new BaseNavigationPage<TNavPageModel>((Page)initialPage());
        }

        public IBasePage<TPageModel> GetPageFromCache<TPageModel>(TPageModel pageModel = null) where TPageModel : class, IBasePageModel
        {
            var page = cache.FirstOrDefault(entry => entry.Key == typeof(TPageModel)).Value;
            if (page == null)
            {
                page = CreatePage(typeof(TPageModel));
                cache.Add(new KeyValuePair<Type, Page>(typeof(TPageModel), page));
                if (cache.Count > cacheSize)
                    cache.RemoveAt(0);
            }
            if (pageModel != null)
                page.BindingContext = pageModel;
            return (IBasePage<TPageModel>)page;
        }

        public Page GetPageByModel(object pageModel)
        {
            return cache.Select(entry => entry.Value).FirstOrDefault(page => page.BindingContext == pageModel);
        }

        public void RemovePageFromCache(Page page)
        {
            cache.RemoveAll(entry => entry.Value == page);
        }

        Page CreatePage(Type pageModelType)
        {
            var model = Activator.CreateInstance(pageModelType);
            Page page;
            if (navigationPages.TryGetValue(pageModelType, out var createNavigationPage))
            {
                page = createNavigationPage();
            }
            else
            {
                var pageInterface = typeof(IBasePage<>).MakeGenericType(pageModelType);
                var assembly = automaticAssembliesDiscovery ? pageModelType.Assembly : app.GetType().Assembly;
                page = (Page)Activator.CreateInstance(assembly.GetTypes().First(t => !t.IsAbstract && t.GetInterfaces().Contains(pageInterface)));
            }
            page.BindingContext = model;
            return page;
        }
    }

    public class BaseNavigationPage<TPageModel> : NavigationPage, IBasePage<TPageModel> where TPageModel : class, IBasePageModel
    {
        public BaseNavigationPage(Page root) : base(root)
        {
        }
    }

    public static class PageModelExtensions
    {
        public static IBasePage<TPageModel> GetPageFromCache<TPageModel>(this object caller, TPageModel pageModel = null) where TPageModel : class, IBasePageModel
        {
            return XamvvmCore.CurrentFactory.GetPageFromCache(pageModel);
        }

        /// <summary>
        /// The page whose binding context is this page model.
        /// </summary>
        public static IBasePage<TPageModel> GetCurrentPage<TPageModel>(this TPageModel pageModel) where TPageModel : class, IBasePageModel
        {
            return (IBasePage<TPageModel>)XamvvmCore.CurrentFactory.GetPageByModel(pageModel);
        }

        public static TPageModel GetPageModel<TPageModel>(this IBasePage<TPageModel> page) where TPageModel : class, IBasePageModel
        {
            return (TPageModel)((BindableObject)page).BindingContext;
        }

        public static async Task PushPageAsync<TCurrentPageModel, TPageModel>(this TCurrentPageModel currentPageModel, IBasePage<TPageModel> pageToPush, Action<TPageModel> executeOnPageModel = null, bool animated = true)
            where TCurrentPageModel : class, IBasePageModel where TPageModel : class, IBasePageModel
        {
            executeOnPageModel?.Invoke(pageToPush.GetPageModel());
            await NavigationOf(currentPageModel).PushAsync((Page)pageToPush, animated);
        }

        public static Task PopPageAsync<TPageModel>(this TPageModel pageModel, bool animated = true) where TPageModel : class, IBasePageModel
        {
            return NavigationOf(pageModel).PopAsync(animated);
        }

        public static async Task PopPagesToRootAsync<TPageModel>(this TPageModel pageModel, bool animated = true, bool clearCache = false) where TPageModel : class, IBasePageModel
        {
            var navigation = NavigationOf(pageModel);
            var popped = navigation.NavigationStack.Skip(1).ToList();
            await navigation.PopToRootAsync(animated);
            if (clearCache)
                popped.ForEach(XamvvmCore.CurrentFactory.RemovePageFromCache);
        }

        static INavigation NavigationOf(IBasePageModel pageModel)
        {
            return XamvvmCore.CurrentFactory.GetPageByModel(pageModel).Navigation;
        }
    }
}
