/// <summary>
/// Data of the logged-in user, shared by every scene through GetInstance: the current account and
/// its monster, the copy of the monster taken before a game, and whether the reward game is open.
/// </summary>
public class Data_Script {

    private static Data_Script instance;

    private Account currentAccount;
    private MonsterData oldMonster;
    private bool isGameActive;

    public static Data_Script GetInstance()
    {
        if (instance == null)
        {
            instance = new Data_Script();
        }
        return instance;
    }

    public Account getCurrentAccount()
    {
        return currentAccount;
    }

    public void setCurrentAccount(Account account)
    {
        currentAccount = account;
    }

    public string getCurrentUser()
    {
        return currentAccount.user;
    }

    public MonsterData getCurrentMonster()
    {
        return currentAccount.monster;
    }

    /// <summary>
    /// The account read from "Account/&lt;user&gt;Account.txt" becomes the current one; its monster
    /// stays null until ReadMonster or setMonster.
    /// </summary>
    public void ReadAccount(string user)
    {
        Account account = new Account();
        account.ReadAccount(user);
        currentAccount = account;
    }

    /// <summary>
    /// Loads the current account's monster from its file; false when the user has none yet.
    /// </summary>
    public bool ReadMonster(string user)
    {
        if (currentAccount.monster == null)
        {
            currentAccount.monster = new MonsterData();
        }
        return currentAccount.monster.ReadMonster(user);
    }

    /// <summary>
    /// Sets the current monster and writes its file for the current user.
    /// </summary>
    public void setMonster(int m, int lvl, int exp, string name)
    {
        if (currentAccount.monster == null)
        {
            currentAccount.monster = new MonsterData();
        }
        currentAccount.monster.setMonster(m, lvl, exp, name, getCurrentUser());
    }

    public bool getIsGameActive()
    {
        return isGameActive;
    }

    public void setIsGameActive(bool active)
    {
        isGameActive = active;
    }

    /// <summary>
    /// Keeps a copy of the current monster, so the hero screen can show the experience gained since.
    /// </summary>
    public void SaveOldMonster()
    {
        MonsterData monster = getCurrentMonster();
        oldMonster = new MonsterData();
        oldMonster.selectedMonster = monster.selectedMonster;
        oldMonster.levelMonster = monster.levelMonster;
        oldMonster.expMonster = monster.expMonster;
        oldMonster.nameMonster = monster.nameMonster;
    }

    public MonsterData getOldMonster()
    {
        return oldMonster;
    }

    public void SetOldMonster(MonsterData monster)
    {
        oldMonster = monster;
    }

    /// <summary>
    /// Adds experience to the current monster and saves its file. Each level needs
    /// 1000 + 200 x level: while the experience reaches it, that much is taken off and the level
    /// goes up by one, the same steps the hero screen animates.
    /// </summary>
    public void IncreseMonsterExp(int exp)
    {
        MonsterData monster = getCurrentMonster();
        monster.expMonster += exp;
        while (monster.expMonster >= 1000 + (200 * monster.levelMonster))
        {
            monster.expMonster -= 1000 + (200 * monster.levelMonster);
            monster.levelMonster += 1;
        }
        monster.UpdateFile(getCurrentUser());
    }

}
