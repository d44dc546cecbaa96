namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// The operations of the old lock manager callback (AVCodecDll.CBCallback).
    /// </summary>
    public enum AVLockOp
    {
        AV_LOCK_CREATE,  ///< Create a mutex
        AV_LOCK_OBTAIN,  ///< Lock the mutex
        AV_LOCK_RELEASE, ///< Unlock the mutex
        AV_LOCK_DESTROY, ///< Free mutex resources
    }
}
