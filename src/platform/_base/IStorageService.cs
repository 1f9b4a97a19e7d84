/*
 * File storage contract in which existence checks, writes, reads of a given size and deletes each
 * return their own dedicated future type.
 */
using TalteRel.common.future;
using Assets.platform.future;


namespace Assets.platform._base {
    public interface IStorageService {
        ExistFileFuture FileExist(string file);
        WriteFileFuture WriteFile(string file, byte[] message);
        ReadFileFuture ReadFile(string file, int size);
        DeleteFileFuture DeleteFile(string file);
    }
}
