/* yxnat.exe 的替身：Windows 隧道程序不在此机器上。读取 -config 给出的配置，
   为 start 后每个隧道打印一行设置，然后一直运行，直到被结束。 */
#include <ctype.h>
#include <stdio.h>
#include <string.h>
#include <unistd.h>

int main(int argc, char **argv)
{
    static char buf[65536];
    char head[256], *cfg, *p, *e;
    int i;
    FILE *f;

    if (argc < 4 || strcmp(argv[1], "-config") || strcmp(argv[3], "start")) {
        fprintf(stderr, "用法: yxnat -config <文件> start <隧道...>\n");
        return 2;
    }
    for (p = argv[2]; *p; p++)
        if (*p == '\\') *p = '/';
    if (!(f = fopen(argv[2], "r"))) {
        perror(argv[2]);
        return 1;
    }
    fread(buf, 1, sizeof buf - 1, f);
    fclose(f);
    cfg = strncmp(buf, "\xEF\xBB\xBF", 3) ? buf : buf + 3; /* 跳过 UTF-8 的 BOM */

    for (i = 4; i < argc; i++) {
        snprintf(head, sizeof head, "%s:", argv[i]);
        for (p = strstr(cfg, head); p && p != cfg && p[-1] != '\n'; p = strstr(p + 1, head))
            ;
        if (!p) {
            printf("错误: 配置中没有隧道 %s\n", argv[i]);
            continue;
        }
        p += strlen(head);
        for (e = p; *e && !(e[-1] == '\n' && !isspace((unsigned char)*e)); e++)
            ;
        while (e > p && isspace((unsigned char)e[-1]))
            e--;
        printf("隧道 %s 已启动:", argv[i]);
        for (; p < e; p++)
            if (!isspace((unsigned char)*p) || !isspace((unsigned char)p[1]))
                putchar(isspace((unsigned char)*p) ? ' ' : *p);
        putchar('\n');
    }
    fflush(stdout);
    for (;;)
        pause();
}
