public interface IFSMSystem {
}
