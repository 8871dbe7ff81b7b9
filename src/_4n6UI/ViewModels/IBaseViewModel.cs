/*
 * Gives view models one shared Load entry point, taking no arguments and returning nothing.
 */
namespace _4n6UI.ViewModels {
    public interface IBaseViewModel {
        void Load();
    }
}
