namespace Fragment.Core.Services
{
    /// <summary>
    /// Marks a type that can be registered with the Kernel as a service.
    /// </summary>
    public interface IService
    {
    }
}
