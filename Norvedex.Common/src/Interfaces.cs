namespace Norvedex.Common
{
    /// <summary>
    /// A store of named settings (see SettingsProviderBase).
    /// </summary>
    public interface ISettingsProvider
    {
        string Load(string parameterName);
        void Update(string parameterName, string value);
    }

    /// <summary>
    /// Key of a DisposableCacheManager entry: creates the cached object and disposes of it.
    /// </summary>
    public interface IDisposableCacheInfo<T>
    {
        T Create();
        void Dispose(T value);
    }
}

namespace Norvedex.Common.Members
{
    /// <summary>
    /// A member property as the member update processor compares them.
    /// </summary>
    public interface IMember
    {
        double ID { get; }
        string NorvedexID { get; }
        string Name { get; }
        string Address { get; }
        string City { get; }
        string State { get; }
        string Country { get; }
        string Zip { get; }
        string Phone { get; }
        string Email { get; }
        string Url { get; }
    }
}
