// MyClass.gameStates の型. 中身はどこからも使われていない.
public class GameStates {
}
